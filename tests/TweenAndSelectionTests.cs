/*
 * Checks TweenGroup's staggered playback and its capture of current values, then the main menu's
 * selection feedback: label colour, wiggle rotation, and the move and select sounds for keyboard,
 * submit and pointer input. The tween tests use bare objects; the selection test boots the menu
 * and waits for its button tween to finish.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Xunit;

public class TweenAndSelectionTests : SceneTest
{
    [Fact]
    public void PlayGroupRunsEachStaggeredActionFromItsStartWithTheElasticEaseThenCompletes()
    {
        var target = new GameObject("Panel").transform;
        var group = Make<TweenGroup>();
        var completed = 0;
        var onComplete = new UnityEvent();
        onComplete.AddListener(() => completed++);
        group.TweenInstructions = new[]
        {
            new TweenGroup.TweenAction
            {
                TargetObject = target, EndValueVector = new Vector3(10f, 0f, 0f), TweenTarget = TweenGroup.ETweenTarget.LocalPosition,
                Duration = 1f, ActionStartTime = 0.5f, OnTweenComplete = onComplete
            },
            new TweenGroup.TweenAction
            {
                TargetObject = new GameObject("Badge").transform, TweenTarget = TweenGroup.ETweenTarget.Scale,
                Duration = 0.2f, ActionStartTime = 0.6f, OnTweenComplete = onComplete
            }
        };
        // The starting x of 4 is not used: PlayGroup snaps the target to the action's start value
        // of 0.
        target.localPosition = new Vector3(4f, 0f, 0f);

        group.PlayGroup();
        Assert.Equal(0f, target.localPosition.x);
        // ActionStartTime 0.5 s is 25 frames, so x is still 0 when the delay ends.
        EngineHost.Step(25);
        Assert.Equal(0f, target.localPosition.x);
        // Over the next 60 frames (1.2 s) the elastic ease dips below 0 and overshoots past 10
        // before settling near 10; both actions end within these 85 frames (0.5 + 1 s and 0.6 +
        // 0.2 s), so both completion events fire.
        float lowest = 0f, highest = 0f;
        for (var frame = 0; frame < 60; frame++)
        {
            EngineHost.Step();
            lowest = target.localPosition.x < lowest ? target.localPosition.x : lowest;
            highest = target.localPosition.x > highest ? target.localPosition.x : highest;
        }

        Assert.True(lowest < 0f && highest > 10f);
        Assert.InRange(target.localPosition.x, 9.9f, 10.1f);
        Assert.Equal(2, completed);
    }

    [Fact]
    public void InitAllTakesTheCurrentValuesAndForceToStartReturnsToThem()
    {
        var target = new GameObject("Panel").transform;
        target.localScale = new Vector3(2f, 2f, 2f);
        var group = Make<TweenGroup>();
        group.TweenInstructions = new[] { new TweenGroup.TweenAction { TargetObject = target, TweenTarget = TweenGroup.ETweenTarget.Scale } };

        // InitAll records the current scale of 2 as the action's end value; ForceToStart sets the
        // scale back to 2 after it was changed.
        group.InitAll();
        target.localScale = Vector3.one;
        group.ForceToStart();

        Assert.Equal(2f, group.TweenInstructions[0].EndValueVector.x);
        Assert.Equal(2f, target.localScale.x);
    }

    [Fact]
    public void SelectionHighlightsWigglesAndSoundsAndTheMouseSoundsToo()
    {
        Boot();
        Submit();
        // 40 frames let the menu buttons finish tweening in.
        EngineHost.Step(40);
        var play = GameObject.Find("Play");
        var playLabel = GameObject.Find("PlayLabel").GetComponent<TextMeshProUGUI>();
        // The selected Play button shows a label green of 0.8 and a non-zero rotation.
        Assert.Equal(0.8f, playLabel.color.g);
        Assert.NotEqual(0f, play.transform.localRotation.z);
        var moves = PlayedCount("uiMove");

        // Selecting Settings returns Play's label green to 1 and plays one uiMove clip.
        EventSystem.current.SetSelectedGameObject(GameObject.Find("Settings"));
        EngineHost.Step();
        Assert.Equal(1f, playLabel.color.g);
        Assert.Equal(moves + 1, PlayedCount("uiMove"));
        EngineHost.Submit();
        Assert.Equal(1, PlayedCount("uiSelect"));

        // Pointing at Quit counts as a move and clicking Leaderboard as a second select.
        EngineHost.PointAt(GameObject.Find("Quit"));
        EngineHost.Click(GameObject.Find("Leaderboard"));
        Assert.Equal(moves + 2, PlayedCount("uiMove"));
        Assert.Equal(2, PlayedCount("uiSelect"));
    }
}
