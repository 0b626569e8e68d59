/*
 * Holds shared tag strings, lazy scene lookups for the TweenController and GameSettings, and
 * particle-spawning helpers that tolerate a missing prefab. Each lookup searches the scene on
 * first access and then reuses the cached result.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public static class GlobalTags {
    public static readonly string PlayerTag = "Player";
    public static readonly string Mollusc = "Mollusc";
}

public static class GameCore {
    static GameSettings _settings;

    static TweenController _tween;

    public static TweenController Tween
    {
        get
        {
            // A failed search leaves the field null, so every later access searches again until an
            // instance exists. A destroyed instance also compares equal to null and triggers a
            // fresh search; Settings behaves the same way.
            if(_tween == null)
            {
                _tween = Object.FindObjectOfType<TweenController>();
            }
            
            return _tween;
        }
    }
    
    public static GameSettings Settings {
        get {
            if (_settings == null)
            {
                _settings = Object.FindObjectOfType<GameSettings>();
            }

            return _settings;
        }
    }
}

public static class Extensions
{
    public static ParticleSystem TrySpawn( 
        this ParticleSystem p,
        Transform parent)
    {
        if (p == null)
        {
            Debug.LogWarning("Trying to spawn a particle system which doesn't exist");
            return null;
        }
        else
        {
            // Parented with worldPositionStays false, then zeroed so the effect sits on the
            // parent's origin.
            var spawnedParticle = Object.Instantiate(p, parent, false);
            spawnedParticle.transform.localPosition = Vector3.zero;
            return spawnedParticle;
        }
    }
    
    public static ParticleSystem TrySpawn( 
        this ParticleSystem p, 
        Vector3 position)
    {
        if (p == null)
        {
            Debug.LogWarning("Trying to spawn a particle system which doesn't exist");
            return null;
        }
        else
        {
            return Object.Instantiate(p, position, Quaternion.identity);
        }
    }
 

}
