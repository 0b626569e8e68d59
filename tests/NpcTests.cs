/*
 * Builds a crab NPC prefab through the host, with an Animator holding the states Hidden, Appear
 * (trigger DoAppear) and Disappear (trigger DoDisappear) and an appear particle prefab, then
 * checks the NPC spawner's zone choice and timing and the NPC's appear and collect behaviour.
 * Private serialized fields are filled with EngineHost.Set, and the current animator state is read
 * back by name.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class NpcTests : EngineTest
{
    private static EnvironmentNPC NpcPrefab(int scoringGroup)
    {
        // ScoringGroup picks the spawn zone; the spawner test shows group 3 placed under the Low
        // zone.
        var prefab = EngineHost.Prefab("Crab");
        var animator = prefab.AddComponent<Animator>();
        EngineHost.AddState(animator, "Hidden", null, 0f, null);
        EngineHost.AddState(animator, "Appear", "DoAppear", 0f, null);
        EngineHost.AddState(animator, "Disappear", "DoDisappear", 0f, null);
        var npc = prefab.AddComponent<EnvironmentNPC>();
        npc.ScoringGroup = scoringGroup;
        EngineHost.Set(npc, "_animator", animator);
        var effect = EngineHost.Prefab("AppearEffect").AddComponent<ParticleSystem>();
        EngineHost.Set(npc, "_appearGfx", effect);
        return npc;
    }

    private static Transform Zone(string name)
    {
        var zone = new GameObject(name).transform;
        // Each zone gets three child points; spawned NPCs are parented to a point, so the zone is
        // their parent's parent.
        for (var i = 0; i < 3; i++)
            new GameObject(name + " point").transform.SetParent(zone, false);
        return zone;
    }

    private static string State(EnvironmentNPC npc) =>
        new[] { "Hidden", "Appear", "Disappear" }.Single(s => npc.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(s));

    [Fact]
    public void SpawnerPlacesAnNpcInTheZoneOfItsScoringGroupEveryTwoToTwelveSeconds()
    {
        var holder = new GameObject("Spawner");
        // The spawner stays inactive until all its private fields are set.
        holder.SetActive(false);
        var spawner = holder.AddComponent<NPCSpawner>();
        var low = Zone("Low");
        EngineHost.Set(spawner, "_lowValue", low);
        EngineHost.Set(spawner, "_midValue", Zone("Mid"));
        EngineHost.Set(spawner, "_highValue", Zone("High"));
        EngineHost.Set(spawner, "_spawnableNPCs", new[] { NpcPrefab(3) });
        holder.SetActive(true);

        EngineHost.Step();
        var first = Assert.Single(Object.FindObjectsOfType<EnvironmentNPC>());
        Assert.Same(low, first.transform.parent.parent);
        // 1 + 98 frames are 1.98 s, under 2 s, so there is still only one NPC; after 502 more (601
        // frames, 12.02 s) a second one must have appeared.
        EngineHost.Step(98);
        Assert.Single(Object.FindObjectsOfType<EnvironmentNPC>());
        EngineHost.Step(502);
        Assert.True(Object.FindObjectsOfType<EnvironmentNPC>().Length >= 2);
    }

    [Fact]
    public void AppearPlaysItsEffectOnceAfterItsDelay()
    {
        var npc = Object.Instantiate(NpcPrefab(1));
        npc.StopAnimation();

        npc.Appear(new Vector3(1f, 0f, 2f));
        // The second Appear call must not add a second effect; the one effect stays at the first
        // position (x 1, z 2).
        npc.Appear(Vector3.zero);
        // 4 frames (0.08 s) are too soon for the effect; after 130 more it appears once, with
        // scale 2, and the animator is in Appear.
        EngineHost.Step(4);
        Assert.Empty(Object.FindObjectsOfType<ParticleSystem>());
        EngineHost.Step(130);

        var effect = Assert.Single(Object.FindObjectsOfType<ParticleSystem>());
        Assert.Equal((1f, 2f, 2f), (effect.transform.position.x, effect.transform.position.z, effect.transform.localScale.x));
        Assert.Equal("Appear", State(npc));
    }

    [Fact]
    public void CollectedStartsTheDisappearUnlessTheAnimatorIsStopped()
    {
        var npc = Object.Instantiate(NpcPrefab(1));
        EngineHost.Step();

        // While the animator is stopped, Collected leaves it in Hidden; once speed is back at 1
        // the pending Disappear runs.
        npc.StopAnimation();
        npc.Collected();
        EngineHost.Step();
        Assert.Equal("Hidden", State(npc));

        npc.GetComponent<Animator>().speed = 1f;
        EngineHost.Step();
        Assert.Equal("Disappear", State(npc));
    }
}
