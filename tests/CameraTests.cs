/*
 * Checks three camera scripts under the stub engine. CameraSwitch cycles its objects and label.
 * PlaceTargetWithMouse moves an object to a clicked surface and hands it to a receiver. GameCamera
 * follows a target with per-state offsets inside bounds and recovers from a screen shake. Objects
 * are wired while inactive and then activated, so start-up code sees the wired values, and frames
 * advance only through EngineHost.Step.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.SceneUtils;
using Xunit;

public class CameraTests : EngineTest
{
    [Fact]
    public void CameraSwitchActivatesOnlyTheNextObjectAndWraps()
    {
        var switcher = new GameObject("Switcher");
        // The switcher stays inactive until its objects and label are assigned, so activation
        // finds them in place and the label shows the first object's name.
        switcher.SetActive(false);
        var cameraSwitch = switcher.AddComponent<CameraSwitch>();
        cameraSwitch.objects = new[] { new GameObject("Front"), new GameObject("Side"), new GameObject("Top") };
        cameraSwitch.text = new GameObject("Label").AddComponent<Text>();
        switcher.SetActive(true);
        Assert.Equal("Front", cameraSwitch.text.text);

        cameraSwitch.NextCamera();
        Assert.Equal(new[] { false, true, false }, System.Array.ConvertAll(cameraSwitch.objects, o => o.activeSelf));
        Assert.Equal("Side", cameraSwitch.text.text);
        // Two more steps show Top and then wrap back to Front.
        cameraSwitch.NextCamera();
        cameraSwitch.NextCamera();
        Assert.Equal(new[] { true, false, false }, System.Array.ConvertAll(cameraSwitch.objects, o => o.activeSelf));
        Assert.Equal("Front", cameraSwitch.text.text);
    }

    /// <summary>
    /// SetTarget is private, so the placer can only reach it by name; the last check in the click
    /// test relies on that.
    /// </summary>
    private class TargetReceiver : MonoBehaviour
    {
        public Transform Target;

        private void SetTarget(Transform target) => Target = target;
    }

    [Fact]
    public void AClickOverAColliderPlacesTheObjectOffItsSurfaceAndSetsTheTarget()
    {
        var camera = new GameObject("Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        // The camera sits 10 units in front of a 4 by 4 by 2 box at the origin, so a ray through
        // the screen centre meets the box's front face at z -1.
        camera.transform.position = new Vector3(0f, 0f, -10f);
        new GameObject("Wall").AddComponent<BoxCollider>().size = new Vector3(4f, 4f, 2f);
        var placer = Make<PlaceTargetWithMouse>("Marker");
        var receiver = Make<TargetReceiver>();
        placer.setTargetOn = receiver.gameObject;

        EngineHost.ClickMouse(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));
        EngineHost.Step();

        var placed = placer.transform.position;
        // The object lands at z -2.5, which is 1.5 units off that face toward the camera, with x
        // and y at 0.
        Assert.Equal((0f, 0f, -2.5f), (placed.x, placed.y, placed.z));
        Assert.Same(placer.transform, receiver.Target);
    }

    private static GameCamera FollowingCamera(Transform target)
    {
        var holder = new GameObject("GameCamera");
        // The camera stays inactive while private fields are set by reflection through
        // EngineHost.Set, so activation sees the target, bounds and configs.
        holder.SetActive(false);
        var camera = holder.AddComponent<GameCamera>();
        EngineHost.Set(camera, "_trackingTarget", target);
        // The bounds keep x and z within -10 to 10 and y within 0 to 10.
        EngineHost.Set(camera, "_minimumBounds", new Vector3(-10f, 0f, -10f));
        EngineHost.Set(camera, "_maximumBounds", new Vector3(10f, 10f, 10f));
        EngineHost.Set(EngineHost.Get(camera, "RunningCameraConfig"), "CameraOffset", new Vector3(0f, 5f, -5f));
        EngineHost.Set(EngineHost.Get(camera, "PeckingCameraConfig"), "CameraOffset", new Vector3(0f, 2f, -2f));
        foreach (var config in new[] { "RunningCameraConfig", "PeckingCameraConfig" })
            EngineHost.Set(EngineHost.Get(camera, config), "CameraSpeed", 5f);
        holder.SetActive(true);
        return camera;
    }

    private static void AssertAt(Vector3 expected, Transform actual) =>
        Assert.True(Vector3.Distance(expected, actual.position) < 0.05f, $"expected {expected}, was {actual.position}");

    [Fact]
    public void GameCameraFollowsWithTheStatesOffsetWithinItsBounds()
    {
        var target = new GameObject("Bird").transform;
        target.position = new Vector3(2f, 0f, 1f);
        var camera = FollowingCamera(target);

        EngineHost.Step(200);
        // Target (2,0,1) plus the running offset (0,5,-5) gives (2,5,-4). After the switch, the
        // pecking offset (0,2,-2) gives (2,2,-1).
        AssertAt(new Vector3(2f, 5f, -4f), camera.transform);
        camera.SetCameraConfig(GameCamera.ECameraState.Pecking);
        EngineHost.Step(200);
        AssertAt(new Vector3(2f, 2f, -1f), camera.transform);
        // The goal (40,2,-42) lies outside the bounds, so on every frame x must stay at or below
        // 10 and z at or above -10.
        target.position = new Vector3(40f, 0f, -40f);
        for (var frame = 0; frame < 100; frame++)
        {
            EngineHost.Step();
            var position = camera.transform.position;
            Assert.True(position.x <= 10f && position.z >= -10f && position.y <= 10f, $"out of bounds at {position}");
        }
        Assert.Equal(10f, camera.transform.position.x);
    }

    [Fact]
    public void AScreenShakeDecaysToNothing()
    {
        var target = new GameObject("Bird").transform;
        var camera = FollowingCamera(target);
        EngineHost.Step(200);
        var rest = camera.transform.position;

        // After the first frame the camera is more than 0.5 from rest. After twelve frames the
        // shake strength reads 0, and 200 more frames bring the camera back to rest.
        camera.ApplyScreenShake(1f, 0.8f);
        EngineHost.Step();
        Assert.True(Vector3.Distance(rest, camera.transform.position) > 0.5f);
        EngineHost.Step(11);
        Assert.Equal(0f, (float)EngineHost.Get(camera, "_cameraShakeStrength"));
        EngineHost.Step(200);
        AssertAt(rest, camera.transform);
    }
}
