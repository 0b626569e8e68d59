/*
 * Drives the InteractObject trigger with key presses from pawns standing in or out of it, counting
 * calls to its event in a field that xUnit recreates for each test. Levers are trigger box
 * colliders keyed to E with a 1 s reactivate delay; pawns carry solid box colliders and sit on the
 * x axis, where x = 5 is outside the lever and x = 0 is inside. Every press is followed by one
 * engine step, so the lever's update sees the key.
 */
using _Toolkit.Gameplay;
using _Toolkit.Gameplay.Scene;
using UnityEngine;
using Xunit;

public class InteractObjectTests : EngineTest
{
    private int _uses;

    private InteractObject Lever(InteractObject.EInteractType type)
    {
        var lever = Make<InteractObject>("Lever");
        lever.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        lever.ActivateKey = KeyCode.E;
        lever.InteractionType = type;
        lever.ReactivateDelay = 1f;
        lever.InteractEvent.AddListener(() => _uses++);
        return lever;
    }

    private static Transform Pawn(float x)
    {
        var pawn = Make<TKGamePawn>("Pawn");
        pawn.gameObject.AddComponent<BoxCollider>();
        pawn.transform.position = new Vector3(x, 0f, 0f);
        return pawn.transform;
    }

    private static void Press(KeyCode key = KeyCode.E)
    {
        // The key is queued first and read by the lever during the following step.
        EngineHost.PressKey(key);
        EngineHost.Step();
    }

    [Fact]
    public void RepeatFiresForItsKeyOnlyWhileAnyPawnIsInside()
    {
        Lever(InteractObject.EInteractType.Repeat);
        var pawn = Pawn(5f);

        // This press happens with the pawn at x = 5, outside the trigger, and the Space press
        // after it uses the wrong key, so neither counts.
        Press();
        pawn.position = Vector3.zero;
        Press(KeyCode.Space);
        Assert.Equal(0, _uses);
        Press();
        Press();
        Assert.Equal(2, _uses);
        // A second pawn enters and the first leaves; a press still counts while one pawn remains,
        // and stops counting once the last one has left.
        var other = Pawn(0f);
        EngineHost.Step();
        pawn.position = new Vector3(5f, 0f, 0f);
        EngineHost.Step();
        Press();
        Assert.Equal(3, _uses);
        other.position = new Vector3(5f, 0f, 0f);
        EngineHost.Step();
        Press();
        Assert.Equal(3, _uses);
    }

    [Fact]
    public void UseOnceRemovesTheObject()
    {
        var lever = Lever(InteractObject.EInteractType.UseOnce);
        Pawn(0f);

        Press();

        Assert.Equal(1, _uses);
        Assert.False(lever);
    }

    [Fact]
    public void TimedRepeatWaitsForItsDelay()
    {
        Lever(InteractObject.EInteractType.TimedRepeat);
        Pawn(0f);

        Press();
        Press();
        Assert.Equal(1, _uses);
        // 50 frames are 1 s, matching ReactivateDelay, so the next press fires again.
        EngineHost.Step(50);
        Press();
        Assert.Equal(2, _uses);
    }
}
