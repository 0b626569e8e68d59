// Stand-in for the game engine's player loop: the order of messages in a frame, coroutines, destroys,
// scene loads and the copy that Instantiate makes of serialized fields. Not the engine itself: only
// what the project's scripts rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<(string Name, Action Build)> Scenes = new List<(string, Action)>();
        internal static int ActiveScene = -1;
        internal static int PendingScene = -1;

        private static readonly List<Component> Pending = new List<Component>();
        private static readonly List<Coroutine> Routines = new List<Coroutine>();
        private static readonly List<(Object Target, float Time)> Destroys = new List<(Object, float)>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> Methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static readonly Dictionary<Type, FieldInfo[]> Fields = new Dictionary<Type, FieldInfo[]>();
        private static int _deferDepth;

        internal static void Reset()
        {
            foreach (var gameObject in Objects.ToList())
            {
                gameObject.Destroyed = true;
                gameObject.Components.ForEach(c => c.Destroyed = true);
            }
            Objects.Clear();
            Scenes.Clear();
            Pending.Clear();
            Routines.Clear();
            Destroys.Clear();
            _deferDepth = 0;
            ActiveScene = PendingScene = -1;
        }

        internal static IEnumerable<T> Find<T>() =>
            Objects.ToList().Where(o => o.IsLive && o.activeInHierarchy).SelectMany(o => o.GetComponents<T>());

        private static IEnumerable<Component> Live() =>
            Objects.ToList().Where(o => o.IsLive).SelectMany(o => o.Components.ToList()).Where(c => c.EnabledState && !c.Destroyed);

        internal static void Build(Action build)
        {
            _deferDepth++;
            try
            {
                build();
            }
            finally
            {
                _deferDepth--;
            }
            Flush();
        }

        private static void Flush()
        {
            while (_deferDepth == 0 && Pending.Count > 0)
            {
                var waiting = Pending.ToList();
                Pending.Clear();
                foreach (var component in waiting)
                    Refresh(component);
            }
        }

        internal static void RefreshHierarchy(GameObject gameObject)
        {
            foreach (var component in gameObject.Components.ToList())
                Refresh(component);
            foreach (var child in gameObject.transform.Children.ToList())
                RefreshHierarchy(child.gameObject);
        }

        internal static void Refresh(Component component)
        {
            var gameObject = component.gameObject;
            if (component.Destroyed || !gameObject.IsLive || !gameObject.activeInHierarchy)
            {
                Disable(component);
                StopRoutines(component);
                return;
            }

            if (_deferDepth > 0)
            {
                if (!Pending.Contains(component))
                    Pending.Add(component);
                return;
            }

            if (!component.Awoken)
            {
                component.Awoken = true;
                Call(component, "Awake");
            }

            var enabled = !(component is Behaviour behaviour) || behaviour.EnabledSelf;
            if (enabled && !component.EnabledState && !component.Destroyed && gameObject.activeInHierarchy)
            {
                component.EnabledState = true;
                component.OnActivate();
                Call(component, "OnEnable");
            }
            else if (!enabled)
                Disable(component);
        }

        private static void Disable(Component component)
        {
            if (!component.EnabledState)
                return;
            component.EnabledState = false;
            Call(component, "OnDisable");
        }

        internal static void Step()
        {
            Time.frameCount++;
            // Each frame adds a fixed deltaTime, so time is the frame count times deltaTime, not
            // clock time as in Unity.
            Time.time = (float)(Time.frameCount * (double)Time.deltaTime);

            foreach (var component in Live().Where(c => !c.Started && c is MonoBehaviour).ToList())
            {
                if (!component.EnabledState || component.Started)
                    continue;
                component.Started = true;
                if (Call(component, "Start") is IEnumerator routine)
                    StartRoutine((MonoBehaviour)component, routine);
            }

            // FixedUpdate and the physics step run exactly once per frame, while Unity runs them
            // zero or more times per frame at its fixed timestep.
            Broadcast("FixedUpdate");
            Physics.Step();
            // No LateUpdate is sent in this stub, unlike Unity, which calls it after Update each
            // frame.
            Broadcast("Update");
            TickRoutines();
            foreach (var animator in Live().OfType<Animator>().ToList())
                animator.Tick();

            foreach (var due in Destroys.Where(d => d.Time <= Time.time).ToList())
            {
                Destroys.Remove(due);
                DestroyNow(due.Target);
            }

            Input.EndFrame();
            if (PendingScene >= 0)
                LoadScene();
        }

        private static void Broadcast(string message)
        {
            foreach (var component in Live().OfType<MonoBehaviour>().Where(c => c.Started).ToList())
            {
                if (component.EnabledState && !component.Destroyed)
                    Call(component, message);
            }
        }

        private static void LoadScene()
        {
            var index = PendingScene;
            PendingScene = -1;
            foreach (var gameObject in Objects.AsEnumerable().Reverse().Where(o => o.transform.parent == null && !o.KeepOnLoad).ToList())
                DestroyNow(gameObject);
            ActiveScene = index;
            EngineHost.Write("Scene loaded: " + Scenes[index].Name);
            Build(Scenes[index].Build);
            foreach (var component in Live().OfType<MonoBehaviour>().ToList())
                Call(component, "OnLevelWasLoaded", index);
        }

        internal static void SendToObject(GameObject gameObject, string message, params object[] arguments)
        {
            foreach (var component in gameObject.Components.OfType<MonoBehaviour>().Where(c => c.EnabledState).ToList())
                Call(component, message, arguments);
        }

        internal static bool HasMethod(object target, string name, int arguments) => FindMethod(target.GetType(), name, arguments) != null;

        private static MethodInfo FindMethod(Type type, string name, int arguments)
        {
            if (Methods.TryGetValue((type, name, arguments), out var found))
                return found;
            for (var current = type; current != null && found == null; current = current.BaseType)
            {
                found = current.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == arguments && !m.IsAbstract);
            }
            return Methods[(type, name, arguments)] = found;
        }

        internal static object Call(object target, string name, params object[] arguments)
        {
            var method = FindMethod(target.GetType(), name, arguments.Length);
            if (method == null)
                return null;
            try
            {
                return method.Invoke(target, arguments);
            }
            catch (TargetInvocationException exception)
            {
                Debug.LogError(exception.InnerException);
                return null;
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { Owner = owner };
            coroutine.Stack.Push(routine);
            Routines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        private static void StopRoutines(Component owner)
        {
            foreach (var coroutine in Routines.Where(r => r.Owner == (object)owner))
                coroutine.Done = true;
            Routines.RemoveAll(r => r.Done);
        }

        private static void TickRoutines()
        {
            foreach (var coroutine in Routines.ToList())
            {
                if (coroutine.Done)
                    continue;
                if (coroutine.Waiting is float until && Time.time < until)
                    continue;
                if (coroutine.Waiting is Coroutine other && !other.Done)
                    continue;
                Advance(coroutine);
            }
            Routines.RemoveAll(r => r.Done);
        }

        private static void Advance(Coroutine coroutine)
        {
            coroutine.Waiting = null;
            while (!coroutine.Done)
            {
                var top = coroutine.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception exception)
                {
                    Debug.LogError(exception);
                    coroutine.Done = true;
                    return;
                }
                if (coroutine.Done)
                    return;
                if (!moved)
                {
                    coroutine.Stack.Pop();
                    coroutine.Done = coroutine.Stack.Count == 0;
                    continue;
                }
                switch (top.Current)
                {
                    case IEnumerator nested:
                        coroutine.Stack.Push(nested);
                        continue;
                    case WaitForSeconds wait:
                        coroutine.Waiting = Time.time + wait.Seconds;
                        return;
                    // Any other yielded value resumes on the next frame's coroutine tick, so
                    // WaitForEndOfFrame waits a whole frame here, where Unity resumes it at the
                    // end of the same frame; a yielded float is also read as a resume time by
                    // TickRoutines, while Unity treats it like null.
                    default:
                        coroutine.Waiting = top.Current;
                        return;
                }
            }
        }

        internal static void Destroy(Object target, float delay)
        {
            if (target)
                Destroys.Add((target, Time.time + delay));
        }

        internal static void DestroyNow(Object target)
        {
            if (!target)
                return;
            if (target is GameObject gameObject)
            {
                foreach (var child in gameObject.transform.Children.ToList())
                    DestroyNow(child.gameObject);
                foreach (var component in gameObject.Components.AsEnumerable().Reverse().ToList())
                    DestroyComponent(component);
                gameObject.transform.parent?.Children.Remove(gameObject.transform);
                Objects.Remove(gameObject);
                gameObject.Destroyed = true;
            }
            else if (target is Transform transform)
                DestroyNow(transform.gameObject);
            else if (target is Component component)
            {
                DestroyComponent(component);
                component.gameObject.Components.Remove(component);
            }
            else
                target.Destroyed = true;
        }

        private static void DestroyComponent(Component component)
        {
            Disable(component);
            if (component.Awoken)
                Call(component, "OnDestroy");
            StopRoutines(component);
            component.Destroyed = true;
        }

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            // Only GameObjects and components can be copied here; Unity's Instantiate also copies
            // other objects such as ScriptableObjects, where this cast throws.
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy;
            _deferDepth++;
            try
            {
                copy = CopyHierarchy(source, map);
                copy.name = source.name + "(Clone)";
                foreach (var pair in map.ToList())
                {
                    if (pair.Key is Component component && !(pair.Key is Transform))
                        CopyFields(component, pair.Value, map);
                }
                copy.transform.SetParent(parent, false);
                if (parent == null || worldPositionStays)
                {
                    copy.transform.position = position ?? source.transform.position;
                    copy.transform.rotation = rotation ?? source.transform.rotation;
                }
            }
            finally
            {
                _deferDepth--;
            }
            Flush();
            return map[original];
        }

        private static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, ActiveSelf = source.ActiveSelf };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (var component in source.Components.Where(c => !(c is Transform) && !c.Destroyed))
            {
                var made = (Component)Activator.CreateInstance(component.GetType(), true);
                if (component is Behaviour behaviour)
                    ((Behaviour)made).EnabledSelf = behaviour.EnabledSelf;
                copy.Attach(made);
                map[component] = made;
            }
            foreach (var child in source.transform.Children)
                CopyHierarchy(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (var field in SerializedFields(source.GetType()))
                field.SetValue(target, CopyValue(field.GetValue(source), map));
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object reference:
                    return map.TryGetValue(reference, out var mapped) ? mapped : reference;
                case string _:
                    return value;
                case Array array:
                    var arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (var i = 0; i < array.Length; i++)
                        arrayCopy.SetValue(CopyValue(array.GetValue(i), map), i);
                    return arrayCopy;
                case IList list:
                    var listCopy = (IList)Activator.CreateInstance(list.GetType());
                    foreach (var item in list)
                        listCopy.Add(CopyValue(item, map));
                    return listCopy;
                case UnityEventBase unityEvent:
                    var eventCopy = (UnityEventBase)Activator.CreateInstance(unityEvent.GetType());
                    // The Listeners list is copied too, rebound to the clone when its target is
                    // inside the copied hierarchy; Unity's Instantiate copies only persistent
                    // calls, as listeners added at run time are not serialized.
                    foreach (var listener in unityEvent.Listeners)
                    {
                        eventCopy.Listeners.Add(listener.Target is Object owner && map.TryGetValue(owner, out var ownerCopy)
                            ? Delegate.CreateDelegate(listener.GetType(), ownerCopy, listener.Method)
                            : listener);
                    }
                    foreach (var (target, method, argument) in unityEvent.PersistentCalls)
                        eventCopy.PersistentCalls.Add(((Object)CopyValue(target, map), method, argument));
                    return eventCopy;
            }
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum)
                return value;
            var copy = Activator.CreateInstance(type, true);
            CopyFields(value, copy, map);
            return copy;
        }

        internal static void FillSerialized(object target, int depth)
        {
            if (depth > 6)
                return;
            foreach (var field in SerializedFields(target.GetType()))
            {
                var type = field.FieldType;
                var value = field.GetValue(target);
                if (type.IsPrimitive || type.IsEnum || typeof(Object).IsAssignableFrom(type))
                    continue;
                if (value == null)
                {
                    if (type == typeof(string))
                        value = "";
                    else if (type.IsArray)
                        value = Array.CreateInstance(type.GetElementType(), 0);
                    else
                        value = Activator.CreateInstance(type, true);
                }
                if (!type.IsArray && type != typeof(string) && !typeof(IList).IsAssignableFrom(type))
                    FillSerialized(value, depth + 1);
                field.SetValue(target, value);
            }
        }

        private static FieldInfo[] SerializedFields(Type type)
        {
            if (Fields.TryGetValue(type, out var found))
                return found;
            var fields = new List<FieldInfo>();
            for (var current = type; current != null && current != typeof(Object); current = current.BaseType)
            {
                fields.AddRange(current.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly && IsSerializable(f.FieldType)));
            }
            return Fields[type] = fields.ToArray();
        }

        private static bool IsSerializable(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type) || typeof(UnityEventBase).IsAssignableFrom(type))
                return true;
            if (type.IsArray)
                return IsSerializable(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return IsSerializable(type.GetGenericArguments()[0]);
            return type.IsDefined(typeof(SerializableAttribute), false) && !(type.Namespace ?? "").StartsWith("System") && !typeof(Delegate).IsAssignableFrom(type);
        }
    }
}
