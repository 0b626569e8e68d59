/*
 * Turns entering or leaving an animator state into a game action picked per state in the
 * inspector. OnStateEnter and OnStateExit both pass their configured event to one dispatcher. For
 * base-layer states only, the dispatcher shows or hides the object, clears the animator's
 * IsFeeding bool, ends the object's intro animation, or hands food collection to the player
 * controller.
 */
using UnityEngine;

public class BirdAnimationEvent : StateMachineBehaviour
{
    public Motion[] FeedingMotions;
    /// <summary>
    /// FormerlySerializedAs keeps values that assets saved under the old field name, so renaming
    /// the field loses no inspector settings.
    /// </summary>
    [UnityEngine.Serialization.FormerlySerializedAs("AnimationEvent")] public EAnimationEvent OnEnterAnimationEvent;
    public EAnimationEvent OnStateExitAnimationEvent;

    public EAnimationEvent OnStateMoveAnimationEvent;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        TriggerAnimationEvent(OnEnterAnimationEvent, animator, layerIndex);
    }

    void TriggerAnimationEvent(EAnimationEvent animEvent, Animator animator, int layerIndex)
    {
        // Only layer 0 acts, so a state with this behaviour on any other animator layer fires
        // nothing.
        if (layerIndex != 0)
            return;
        switch (animEvent)
        {
            case EAnimationEvent.None:
                break;
            case EAnimationEvent.HasEmerged:
                animator.gameObject.GetComponent<InteractableObject>().StopIntroAnim();
                break;
            case EAnimationEvent.TriggerFeed:
                animator.SetBool("IsFeeding", false);
                break;
            case EAnimationEvent.FoodCollected:
                PlayerController.Instance.FinalCollectFood(animator.GetComponent<InteractableObject>());
                break;
            case EAnimationEvent.ShowGameobject:
                animator.gameObject.SetActive(true);
                break;
            case EAnimationEvent.HideGameobject:
                animator.gameObject.SetActive(false);
                break;
            case EAnimationEvent.FoodCancelledCollected:
                break;
            case EAnimationEvent.ShowFeedingScore:
                break;
            case EAnimationEvent.ShowPeckingScore:
                break;
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        TriggerAnimationEvent(OnStateExitAnimationEvent, animator, layerIndex);
    }
}
