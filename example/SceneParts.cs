/*
 * Builds the parts that the scene builders use by name through using static. Child is the base:
 * Add puts one component on a new child, Label builds on Add, and Button builds on Add and Label,
 * giving every button highlight effects and UIAudio. Blank, Effect, AnimationEvent and Event make
 * the pieces that are not scene objects.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The plain building blocks of the scenes and prefabs: objects, labels, buttons, sliders, blank clips
/// and empty effects, as the scene assets would hold them.
/// </summary>
internal static class SceneParts
{
    public static Transform Child(string name, Transform parent, Vector3 localPosition = default, bool active = true)
    {
        var child = new GameObject(name);
        // Passing false keeps local values, so the child sits at localPosition relative to its
        // parent.
        child.transform.SetParent(parent, false);
        child.transform.localPosition = localPosition;
        // An inactive child is how the scenes start panels hidden.
        child.SetActive(active);
        return child.transform;
    }

    public static T Add<T>(string name, Transform parent) where T : Component => Child(name, parent).gameObject.AddComponent<T>();

    public static TextMeshProUGUI Label(string name, Transform parent, string text = "")
    {
        var label = Add<TextMeshProUGUI>(name, parent);
        EngineHost.Set(label, "_text", text);
        return label;
    }

    public static Button Button(string name, Transform parent, params UnityAction[] onClick)
    {
        var button = Add<Button>(name, parent);
        // Listeners run in the order given, and the menus' Cancel buttons rely on that order.
        foreach (var action in onClick)
            button.onClick.AddListener(action);
        var effects = button.gameObject.AddComponent<UISelectableEffects>();
        EngineHost.Set(effects, "_bTextHighlight", true);
        // Each button's highlight label shows the button's own name, for example "Play".
        EngineHost.Set(effects, "_textHighlight", Label(name + "Label", button.transform, name));
        EngineHost.Set(effects, "_highlightColour", new Color(1f, 0.8f, 0f));
        EngineHost.Set(effects, "_resetColour", Color.white);
        effects._wiggleStrength = 5f;
        effects._wiggleSpeed = 10f;
        button.gameObject.AddComponent<UIAudio>();
        return button;
    }

    public static Slider Slider(string name, Transform parent, UnityAction<float> onChanged = null)
    {
        var slider = Add<Slider>(name, parent);
        // With no callback, the slider gets no listener.
        if (onChanged != null)
            slider.onValueChanged.AddListener(onChanged);
        return slider;
    }

    /// <summary>
    /// Makes a mono clip at 44100 Hz, with the sample count truncated from seconds times the rate:
    /// the default 0.5 gives 22050 samples, and 30 seconds gives 1,323,000.
    /// </summary>
    public static AudioClip Blank(string name, float seconds = 0.5f) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    public static ParticleSystem Effect(string name, float duration = 1f)
    {
        var effect = EngineHost.Prefab(name).AddComponent<ParticleSystem>();
        effect.duration = duration;
        return effect;
    }

    /// <summary>
    /// onExit defaults to None, so most states raise an event only on entry.
    /// </summary>
    public static BirdAnimationEvent AnimationEvent(EAnimationEvent onEnter, EAnimationEvent onExit = EAnimationEvent.None)
    {
        var animationEvent = ScriptableObject.CreateInstance<BirdAnimationEvent>();
        animationEvent.OnEnterAnimationEvent = onEnter;
        animationEvent.OnStateExitAnimationEvent = onExit;
        return animationEvent;
    }

    public static UnityEvent Event(UnityAction action)
    {
        var unityEvent = new UnityEvent();
        unityEvent.AddListener(action);
        return unityEvent;
    }
}
