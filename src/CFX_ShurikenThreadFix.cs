/*
 * On enable, stops and clears every particle system on this object and its children, then plays
 * them all again one frame later, so each one restarts from empty.
 */
using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour
{
    ParticleSystem[] systems;
    
    void OnEnable()
    {
        systems = this.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem ps in systems)
        {
            ps.Stop(true);
            ps.Clear(true);
        }
        
        StartCoroutine("WaitFrame");
    }
    
    IEnumerator WaitFrame ()
    {
        yield return null;
        foreach (ParticleSystem ps in systems)
        {
            ps.Play();
        }
    }
    
}
