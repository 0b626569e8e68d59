/*
 * Tests for the toolkit's scheduler, object pool, damage data, debug logger and mesh animator,
 * driven by EngineHost stepping frames and collecting log output. Each test builds its objects,
 * advances a set number of steps and checks what ran, what was handed out or what was logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _Toolkit.Gameplay;
using _Toolkit.Utilities;
using UnityEngine;
using Xunit;

public class UtilityTests : EngineTest
{
    [Fact]
    public void SchedulerRunsEachActionAfterItsDelayInOrder()
    {
        var ran = new List<string>();
        var schedule = new TKSchedule();
        schedule.AddToSchedule(0.5f, () => ran.Add("first"));
        schedule.AddToSchedule(1f, () => ran.Add("second"));

        // The assertions place the first action between 24 and 26 steps and the second between 74
        // and 76, so the second's 1-second delay counts from the first action, not from the start.
        TKScheduler.StartSchedule(schedule);
        EngineHost.Step(24);
        Assert.Empty(ran);
        EngineHost.Step(2);
        Assert.Equal(new[] { "first" }, ran);
        EngineHost.Step(48);
        Assert.Single(ran);
        EngineHost.Step(2);
        Assert.Equal(new[] { "first", "second" }, ran);

        // Starting the same schedule again replays it from its first task: 26 steps are enough to
        // add "first" once more.
        TKScheduler.StartSchedule(schedule);
        EngineHost.Step(26);
        Assert.Equal(new[] { "first", "second", "first" }, ran);
    }

    [Fact]
    public void SchedulerRefusesAnEmptySchedule()
    {
        TKScheduler.StartSchedule(new TKSchedule());

        Assert.Contains("Error: Cannot start a schedule with no tasks", EngineHost.Log);
    }

    private static TweenController PooledPrefab() => EngineHost.Prefab("Pooled").AddComponent<TweenController>();

    [Fact]
    public void PoolReusesAnInactiveObjectOnceFull()
    {
        var pool = new PoolManager<TweenController>(2, PooledPrefab(), false);
        // Keeps the pool's finalizer from running when the pool is collected after the test.
        GC.SuppressFinalize(pool);

        var first = pool.RequestObject();
        var second = pool.RequestObject();
        Assert.NotSame(first, second);
        Assert.False(pool.HasAvailableObjects);

        // Deactivating a handed-out object is how it becomes available again, moving the count
        // from 0 to 1.
        first.gameObject.SetActive(false);
        Assert.Equal(1, pool.AvailableObjectCount);
        var third = pool.RequestObject();
        Assert.Same(first, third);
        Assert.True(third.gameObject.activeSelf);
    }

    [Fact]
    public void APoolOfGameObjectsCountsAndActivatesAnInactiveOneOnceFull()
    {
        var pool = new PoolManager<GameObject>(2, EngineHost.Prefab("Pooled"), false);
        GC.SuppressFinalize(pool);

        var first = pool.RequestObject();
        pool.RequestObject();
        first.SetActive(false);

        Assert.True(pool.HasAvailableObjects);
        Assert.Same(first, pool.RequestObject());
        Assert.True(first.activeSelf);
    }

    [Fact]
    public void AFilledPoolHandsOutTheObjectsItMade()
    {
        var pool = new PoolManager<TweenController>(3, PooledPrefab());
        GC.SuppressFinalize(pool);

        var handedOut = Enumerable.Range(0, 3).Select(_ => pool.RequestObject()).ToList();

        Assert.Equal(3, handedOut.Distinct().Count());
        // Three distinct objects exist in the scene after three requests, so the pool did not make
        // extra copies.
        Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<TweenController>().Length);
    }

    [Fact]
    public void DamageKeepsItsAmountAndTellsExplodeFromRicochet()
    {
        var hit = new DamageData(null, null, 5, EDamageType.Fire, EDamageBehaviour.Explode);

        Assert.Equal(5, hit.Damage);
        Assert.True(hit.ContainsBehaviour(EDamageBehaviour.Explode));
        Assert.False(hit.ContainsBehaviour(EDamageBehaviour.Ricochet));
    }

    [Fact]
    public void DebugWritesThePrefixedColouredMessageOnlyWhileLoggingIsOn()
    {
        var debug = new TKDebug("Audio", "red");

        debug.Log("played {0} of {1}", 1, 2);
        TKDebug.AllowLogging = false;
        debug.Log("muted");
        // AllowLogging is static, so it is switched back on here; leaving it off would also mute
        // logging in later tests.
        TKDebug.AllowLogging = true;
        new TKDebug("Off") { Enabled = false }.Log("muted");

        // Only one line is logged: the formatted message with the tag in brackets, wrapped in the
        // colour tag.
        Assert.Equal("<color=red>[Audio] played 1 of 2</color>", Assert.Single(EngineHost.Log));
    }

    [Fact]
    public void MeshAnimatorShowsFramesAtItsRateUntilStopped()
    {
        var crab = new GameObject("Crab");
        // The object stays inactive while the private mesh list and rate are set, so the animator
        // is enabled only after both are in place.
        crab.SetActive(false);
        var animator = crab.AddComponent<TKMeshAnimator>();
        EngineHost.Set(animator, "_meshRenderOrder", new[] { new Mesh(), new Mesh(), new Mesh() });
        EngineHost.Set(animator, "_animationFps", 10);
        crab.SetActive(true);
        // GetComponent rather than AddComponent: the test relies on the animator having supplied
        // the MeshFilter.
        var filter = crab.GetComponent<MeshFilter>();

        // At 10 frames per second, 50 steps should show about 10 mesh changes, taking 50 steps as
        // one second as the scheduler test does; the range allows one either way for frame
        // boundaries.
        int FramesShown()
        {
            var shown = 0;
            for (var i = 0; i < 50; i++)
            {
                var before = filter.mesh;
                EngineHost.Step();
                shown += filter.mesh == before ? 0 : 1;
            }
            return shown;
        }

        Assert.InRange(FramesShown(), 9, 11);
        animator.Stop();
        Assert.False(animator.IsPlaying);
        // After Stop the mesh no longer changes in any step.
        Assert.Equal(0, FramesShown());
    }
}
