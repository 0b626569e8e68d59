using UnityEngine;

/// <summary>
/// Scene marker that GameCore.Tween looks up.
/// </summary>
public class TweenController : MonoBehaviour
{
}
