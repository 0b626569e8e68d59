/*
 * Plays a timeline of transform tweens. Each action eases one value of a target (world or local
 * position, scale, or world or local rotation) from a start vector to an end vector over its
 * Duration, beginning at its ActionStartTime. PlayGroup snaps every action to its start, then a
 * master coroutine advances a timer each frame and launches per-action coroutines as their start
 * times pass. It finishes when the latest start plus duration is reached.
 */
using System.Collections;
using _Toolkit.Utilities;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

public class TweenGroup : MonoBehaviour
{
    [Header("Internal/Debug")]
    public string TweenGroupName;
    [SerializeField] private float _debugTargetDuration;
    [SerializeField] private float _currentDebugTime;
    [SerializeField] [Range(0,1)] private float _editorPreviewSlider;


    [Header("Tween Groups")] public TweenAction[] TweenInstructions;

    public enum 
        ETweenTarget
    {GlobalPosition, LocalPosition, Scale, GlobalRotation, LocalRotation}


    /// <summary>
    /// One tween step. Because it is a struct, code that edits array elements must write them back,
    /// as InitAll does.
    /// </summary>
    [System.Serializable]
    public struct TweenAction
    {
        public Transform TargetObject;
        [HideInInspector]public Vector3 StartPos;
        [HideInInspector]public Vector3 TargetPos;

        public Vector3 StartValueVector;
        public Vector3 EndValueVector;

        public ETweenTarget TweenTarget;

        public float Duration;
        [FormerlySerializedAs("TweenStartsAt")] public float ActionStartTime;
        
        public UnityEvent OnTweenComplete;

        public void InitValues()
        {
            switch (TweenTarget)
            {
                case 
                    ETweenTarget.GlobalPosition:
                    StartValueVector = TargetObject.position;
                    break;
                case ETweenTarget.LocalPosition:
                        StartValueVector = TargetObject.localPosition;
                    break;
                case
                    ETweenTarget.Scale:
                    StartValueVector = TargetObject.localScale;
                    break;
                case 
                    ETweenTarget.GlobalRotation:
                    StartValueVector = TargetObject.rotation.eulerAngles;
                    break;
                case 
                    ETweenTarget.LocalRotation:
                    StartValueVector = TargetObject.localRotation.eulerAngles;
                    break;
            }

            // After this the start and end are equal, so a freshly initialised action leaves its
            // target unchanged until EndValueVector is edited.
            EndValueVector = StartValueVector;
        }

        public void ApplyTween(float t)
        {
            // LerpUnclamped keeps any eased value below 0 or above 1, which places the result
            // beyond the start or end vector.
            var lerpedVector = Vector3.LerpUnclamped(StartValueVector, EndValueVector, Easing.Elastic.InOut(t));
            
            switch (TweenTarget)
            {
                
                case 
                    ETweenTarget.GlobalPosition:
                    TargetObject.position = lerpedVector;
                    break;
                case ETweenTarget.LocalPosition:
                    TargetObject.localPosition = lerpedVector;
                    break;
                case
                    ETweenTarget.Scale:
                    TargetObject.localScale = lerpedVector;
                    break;
                case 
                    ETweenTarget.GlobalRotation:
                    TargetObject.rotation = Quaternion.Euler(lerpedVector);
                    break;
                case 
                    ETweenTarget.LocalRotation:
                    TargetObject.localRotation = Quaternion.Euler(lerpedVector);
                    break;
            }

         
        }

        public void ForceToStart()
        {
            ApplyTween(0);
        }
    }

    public enum ETweenDirection
    {
        Up, Down, Left, Right

    }
    
    float _tweenTimer;
    bool _bIsPlaying;

    [ContextMenu("Init")]
    public void InitAll()
    {
        for (int i = 0; i < TweenInstructions.Length; i++)
        {
            var twInst = TweenInstructions[i];
            twInst.InitValues();
            // Needed because twInst is a copy of the struct; without this line the initialised
            // values would be lost.
            TweenInstructions[i] = twInst;
        }
    }
    [ContextMenu("Play")]
    public void PlayGroup() {
        _bIsPlaying = true;
        _tweenTimer = 0;
        StartCoroutine(CoPlayTweenGroup());
    }

    private float GetDuration()
    {
        float total = 0;

        for (int i = 0; i < TweenInstructions.Length; i++)
        {
            // The total is the latest end time; for example, actions ending at 0+1 and 0.5+2 give
            // 2.5 seconds.
            total = Mathf.Max(total, TweenInstructions[i].ActionStartTime + TweenInstructions[i].Duration);
        }

        return total;
    }

    public void ForceToStart()
    {
        for (int i = 0; i < TweenInstructions.Length; i++)
        {
            TweenInstructions[i].ForceToStart();
        }
    }
    
    IEnumerator CoPlayTweenGroup()
    {
        _bIsPlaying = true;
        _tweenTimer = 0;

        ForceToStart();
        
        var targetDuration = GetDuration();
        int curIndex = 0;
        while (_tweenTimer < targetDuration) // Wait until tween completes
        {
            if (curIndex < TweenInstructions.Length)
            {
                // Actions launch in array order, at most one per frame. Because the comparison is
                // strict, an action with ActionStartTime 0 starts on the second frame.
                if (_tweenTimer > TweenInstructions[curIndex].ActionStartTime)
                {
                    // The coroutine receives a copy of the action, so later changes to the array
                    // do not affect a running tween.
                    StartCoroutine(CoTweenItem(TweenInstructions[curIndex]));
                    curIndex++;
                }
            }
            
            _tweenTimer += Time.deltaTime; // Update tween timer
            yield return null; // Wait for next frame
        }

        _bIsPlaying = false;
    }

    IEnumerator CoTweenItem(TweenAction action)
    {
        float timer = 0;

        // A Duration of 0 skips the loop, so the target goes straight to its end value.
        while (timer < action.Duration)
        {
            // The fraction runs from 0 up to just under 1; the final ApplyTween(1) then lands the
            // target exactly on its end value.
            action.ApplyTween(timer / action.Duration);

            timer += Time.deltaTime;
            yield return null;
        }

        action.ApplyTween(1f);
        action.OnTweenComplete?.Invoke();
    }

}
