/*
 * Exercises the small effect helper components on bare GameObjects, stepping the engine host at
 * the 0.02-second frame time that EngineTest sets and checking what each component leaves behind.
 * Components that act when they first run are added to inactive holders and configured before the
 * holder is switched on. Other checks call a non-public method through reflection, compare rotated
 * axes within a tolerance, or read blend-shape weights frame by frame.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class EffectTests : EngineTest
{
    /// <summary>
    /// Adds T to a new, inactive GameObject named after the type and returns the holder through the
    /// out parameter, so callers can set fields before the component's activation callbacks run
    /// when the holder is activated.
    /// </summary>
    private static T Inactive<T>(out GameObject holder) where T : Component
    {
        holder = new GameObject(typeof(T).Name);
        holder.SetActive(false);
        return holder.AddComponent<T>();
    }

    /// <summary>
    /// Runs once with the object kept but hidden and once with it destroyed.
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AutoDestructShurikenRemovesOrHidesItsObjectOnceItsParticlesAreDone(bool onlyDeactivate)
    {
        // OnlyDeactivate is set while the holder is still inactive, so the value is in place
        // before the component first runs.
        Inactive<CFX_AutoDestructShuriken>(out var effect).OnlyDeactivate = onlyDeactivate;
        effect.GetComponent<ParticleSystem>().duration = 1f;
        effect.SetActive(true);

        // At 0.02 s per frame, 45 steps are 0.9 s, still inside the 1 s duration, so the object
        // must still exist and be active; the next 10 steps bring the total to 1.1 s, past the
        // duration.
        EngineHost.Step(45);
        Assert.True(effect && effect.activeSelf);
        EngineHost.Step(10);

        // With OnlyDeactivate the object survives but is inactive; without it the object is
        // destroyed, so Unity's bool conversion is false and the && in the next check
        // short-circuits before activeSelf is read on a destroyed object.
        Assert.Equal(onlyDeactivate, (bool)effect);
        Assert.False(effect && effect.activeSelf);
    }

    [Fact]
    public void AutodestructWhenNoChildrenWaitsForItsLastChild()
    {
        var parent = Make<CFX_AutodestructWhenNoChildren>().gameObject;
        var child = new GameObject("Spark");
        child.transform.SetParent(parent.transform);

        // Five frames with a child present must not remove the parent; after the child is
        // destroyed, two frames are enough for the parent to go.
        EngineHost.Step(5);
        Assert.True(parent);
        Object.Destroy(child);
        EngineHost.Step(2);
        Assert.False(parent);
    }

    [Fact]
    public void ShurikenThreadFixClearsItsSystemsAndReplaysThemAFrameLater()
    {
        // The system is created inactive so the thread-fix component is already attached when the
        // holder is switched on.
        var system = Inactive<ParticleSystem>(out var holder);
        holder.AddComponent<CFX_ShurikenThreadFix>();
        holder.SetActive(true);

        // Straight after activation the system has been cleared and is not alive; one step later
        // it is playing again.
        Assert.False(system.IsAlive());
        EngineHost.Step();
        Assert.True(system.IsAlive());
    }

    [Fact]
    public void AutoRotatorsTurnInDegreesPerSecondInTheirSpaces()
    {
        var parent = new GameObject("Tilted").transform;
        // The parent is turned 90 degrees about Z, so local and world axes differ and each
        // spinner's space shows in the result.
        parent.rotation = Quaternion.Euler(0f, 0f, 90f);
        Transform Spinner<T>(System.Action<T> configure) where T : Component
        {
            var spinner = Make<T>();
            // worldPositionStays false keeps the spinner's local rotation at identity, so it
            // starts out with exactly the parent's orientation.
            spinner.transform.SetParent(parent, false);
            configure(spinner);
            return spinner.transform;
        }

        var self = Spinner<CFX_AutoRotate>(r => r.rotation = new Vector3(0f, 90f, 0f));
        var world = Spinner<CFX_AutoRotate>(r => { r.rotation = new Vector3(0f, 90f, 0f); r.space = Space.World; });
        var cfx2 = Spinner<CFX2_AutoRotate>(r => r.speed = new Vector3(90f, 0f, 0f));
        var matCap = Spinner<MC_AutoRotate>(r => r.rotation = new Vector3(0f, 90f, 0f));
        // 50 frames at 0.02 s are 1 s, so a speed of 90 degrees per second gives a quarter turn.
        EngineHost.Step(50);

        // The parent maps local up to world (-1,0,0); a turn about the spinner's own Y leaves up
        // there, while a quarter turn about world Y carries (-1,0,0) to (0,0,1), which is what the
        // world-space and MC spinners must show.
        AssertDirection(new Vector3(-1f, 0f, 0f), self.up);
        AssertDirection(new Vector3(0f, 0f, 1f), world.up);
        AssertDirection(new Vector3(0f, 0f, 1f), matCap.up);
        // CFX2 turns 90 degrees about its own X, which carries up (0,1,0) to (0,0,1) in the
        // parent's frame, so the world axis is mapped back through the inverse parent rotation
        // before comparing.
        AssertDirection(new Vector3(0f, 0f, 1f), Quaternion.Inverse(parent.rotation) * cfx2.up);
    }

    private static void AssertDirection(Vector3 expected, Vector3 actual) =>
        Assert.True(Vector3.Distance(expected, actual) < 0.01f, $"expected {expected}, was {actual}");

    [Fact]
    public void InspectorHelpUnlocks()
    {
        var help = Make<CFX_InspectorHelp>();
        help.Locked = true;

        // Unlock is non-public and looked up by name; if it is renamed, GetMethod returns null and
        // the Invoke call throws.
        typeof(CFX_InspectorHelp).GetMethod("Unlock", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(help, null);

        Assert.False(help.Locked);
    }

    [Fact]
    public void BlendDebugSweepsTheWeightUpAndBack()
    {
        var renderer = Make<SkinnedMeshRenderer>();
        renderer.gameObject.AddComponent<BlendDebug>();

        // The weight moves one unit per frame: 100 after 100 frames, down to 40 after 60 more, and
        // after 41 more it has reached 0 and turned back up to 1.
        EngineHost.Step(100);
        Assert.Equal(100f, renderer.GetBlendShapeWeight(0));
        EngineHost.Step(60);
        Assert.Equal(40f, renderer.GetBlendShapeWeight(0));
        EngineHost.Step(41);
        Assert.Equal(1f, renderer.GetBlendShapeWeight(0));
    }
}
