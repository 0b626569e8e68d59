/*
 * Reads player 0's input each frame, moving the bird and checking for a peck only while gameplay
 * runs and no shell is being pulled. A peck picks the nearest shell in reach that is not already
 * being collected. StartCollecting then holds the bird still until FinalCollectFood or a wave hit
 * releases it. Cheek size follows the food count, and the GameCamera config switches between
 * running, pecking, feeding and panic.
 */
using _Toolkit.Gameplay;
using Rewired;
using UnityEngine;

/// <summary>
/// The bird: runs on the move axes, pecks shells, carries what it pulls free in its cheeks, feeds the
/// chick, and loses what it carries when the wave hits it.
/// </summary>
public class PlayerController : TKPlayerController
{
    public static PlayerController Instance { get; private set; }

    [SerializeField] private float _runSpeed = 5f;
    [SerializeField] private float _peckReach = 1.5f;
    [SerializeField] private float _cheekGrowthPerFood = 25f;
    [SerializeField] private float _waveShakeStrength = 1f;
    [SerializeField] private SkinnedMeshRenderer _cheeks;
    [SerializeField] private CollectFood _collectFood;

    private Player _input;
    private InteractableObject _collecting;

    public bool IsMoving { get; private set; }

    private void OnEnable()
    {
        // Instance is set on enable, so it returns whichever bird was enabled most recently.
        Instance = this;
        _input = ReInput.players.GetPlayer(0);
        _pawn = GetComponent<TKGamePawn>();
        // The wired CollectFood is kept if present; otherwise the first one found is used.
        _collectFood = _collectFood ? _collectFood : FindObjectOfType<CollectFood>();
    }

    protected override void Update()
    {
        // A shell being pulled stops movement and pecking, and IsMoving stays false while it
        // lasts.
        var gameplayEnabled = LevelDirector.Instance.GameplayEnabled && !_collecting;
        var move = new Vector3(_input.GetAxis("MoveHorizontal"), 0f, _input.GetAxis("MoveVertical"));
        IsMoving = gameplayEnabled && move.sqrMagnitude > 0f;
        if (!gameplayEnabled)
            return;

        if (IsMoving)
        {
            // The axes are scaled by speed and frame delta, and the camera is set to Running on
            // every frame with movement.
            transform.position += move * (_runSpeed * TKGameDirector.deltaTime);
            GameCamera.Instance.SetCameraConfig(GameCamera.ECameraState.Running);
        }

        if (_input.GetButtonDown("Peck"))
            Peck();
    }

    private void Peck()
    {
        InteractableObject nearest = null;
        // Squared distances avoid roots. A reach of 1.5 gives 2.25; a shell at 1.2 (1.44) passes
        // and becomes the new limit, so a later shell must be nearer still.
        var nearestDistance = _peckReach * _peckReach;
        foreach (var food in FindObjectsOfType<InteractableObject>())
        {
            var distance = (food.transform.position - transform.position).sqrMagnitude;
            if (!food.BeingCollected && distance <= nearestDistance)
            {
                nearest = food;
                nearestDistance = distance;
            }
        }

        if (nearest)
        {
            GameCamera.Instance.SetCameraConfig(GameCamera.ECameraState.Pecking);
            nearest.YouJustGotPeckedBro();
        }
        else
            BirdGameAudio.current.HitEmpty();
    }

    public void StartCollecting(InteractableObject food)
    {
        _collecting = food;
    }

    public void FinalCollectFood(InteractableObject food)
    {
        food.Collected();
        food.ShrinkAndVanish();
        _collecting = null;
        GameCamera.Instance.SetCameraConfig(GameCamera.ECameraState.Running);
    }

    /// <summary>
    /// Each food adds 25, clamped to 100: three give 75, and five would give 125 but stay at 100.
    /// </summary>
    public void SetCheekSize(int foodCount)
    {
        if (_cheeks)
            _cheeks.SetBlendShapeWeight(0, Mathf.Clamp(foodCount * _cheekGrowthPerFood, 0f, 100f));
    }

    public void ResetCheeks()
    {
        SetCheekSize(0);
    }

    public void StartFeeding(Feed nest)
    {
        GameCamera.Instance.SetCameraConfig(GameCamera.ECameraState.Feeding);
    }

    public void StopFeeding()
    {
        GameCamera.Instance.SetCameraConfig(GameCamera.ECameraState.Running);
    }

    private void OnTriggerEnter(Collider other)
    {
        // Only the wave's tag triggers anything here.
        if (!other.CompareTag("Wave"))
            return;

        // A shell that is mid-pull is cancelled and released, so the bird can move again.
        if (_collecting)
            _collecting.CancelCollection();
        _collecting = null;

        // Carried food is cleared, and the loss sound plays, only when there was food. The hit
        // sound, the panic camera and the shake happen on every wave hit.
        if (_collectFood.foodObj.Count > 0)
        {
            _collectFood.ClearFood(true);
            BirdGameAudio.current.PointsLost();
        }

        BirdGameAudio.current.PlayHitByWave();
        GameCamera.Instance.SetCameraConfig(GameCamera.ECameraState.Panicked);
        GameCamera.Instance.ApplyScreenShake(_waveShakeStrength);
    }
}
