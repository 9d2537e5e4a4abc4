/*
 * On enable, turns off emission on every particle system in the hierarchy. One frame later it
 * turns emission back on and restarts each system along with its children.
 */
using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour 
{
    ParticleSystem[] systems;

    void OnEnable()
    {
        // The array is kept so the coroutine acts on the same systems that were found at enable
        // time.
        systems = GetComponentsInChildren<ParticleSystem>();
        foreach (var ps in systems)
        {
            ps.enableEmission = false;
        }

        StartCoroutine("WaitFrame");
    }

    IEnumerator WaitFrame()
    {
        yield return null;

        foreach (var ps in systems)
        {
            ps.enableEmission = true;
            ps.Play(true);
        }
    }
}
