// Stand-in for the game engine's particles, meshes and renderers. Nothing is drawn: a particle system
// is alive for the duration its prefab sets, a mesh filter holds a mesh, and a skinned renderer holds
// its blend shape weights.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public float duration = 1f;
        private bool _playing;
        private float _startTime;

        internal override void OnActivate() => Play(false);

        private IEnumerable<ParticleSystem> Systems(bool withChildren) =>
            withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };

        public void Play(bool withChildren = true)
        {
            foreach (var system in Systems(withChildren))
            {
                system._playing = true;
                system._startTime = Time.time;
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (var system in Systems(withChildren))
                system._playing = false;
        }

        public void Clear(bool withChildren = true) => Stop(withChildren);

        public bool IsAlive(bool withChildren = true) =>
            Systems(withChildren).Any(s => s._playing && Time.time - s._startTime < s.duration);
    }

    public sealed class Mesh : Object
    {
    }

    public sealed class Material : Object
    {
    }

    public sealed class MeshFilter : Component
    {
        [SerializeField] private Mesh _mesh;

        public Mesh mesh { get => _mesh; set => _mesh = value; }
    }

    public sealed class MeshRenderer : Component
    {
    }

    public sealed class SkinnedMeshRenderer : Component
    {
        private readonly Dictionary<int, float> _weights = new Dictionary<int, float>();

        public void SetBlendShapeWeight(int index, float value) => _weights[index] = value;
        public float GetBlendShapeWeight(int index) => _weights.TryGetValue(index, out var value) ? value : 0f;
    }
}
