/// <summary>
/// The game actions that BirdAnimationEvent raises from an animator state.
/// </summary>
public enum EAnimationEvent
{
    None,
    HasEmerged,
    TriggerFeed,
    FoodCollected,
    ShowGameobject,
    HideGameobject,
    FoodCancelledCollected,
    ShowFeedingScore,
    ShowPeckingScore
}
