/*
 * Base class for animated pawns: thin wrappers that forward parameter changes to the Animator and
 * do nothing when none is assigned or it has been destroyed.
 */
using UnityEngine;

public class GamePawn : MonoBehaviour
{
    [SerializeField]
    protected Animator _animator;

    public void SetAnimationTrigger(string trigger)
    {
        if (_animator)
            _animator.SetTrigger(trigger);
    }

    public void SetAnimationBool(string boolToSet, bool toggle)
    {
        if (_animator)
            _animator.SetBool(boolToSet, toggle);
    }

    public void SetAnimationInt(string intToSet, int value)
    {
        if (_animator)
            _animator.SetInteger(intToSet, value);
    }

    public void SetAnimationFloat(string floatToSet, float value)
    {
        if (_animator)
            _animator.SetFloat(floatToSet, value);
    }

}
