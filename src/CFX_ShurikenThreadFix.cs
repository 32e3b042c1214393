using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour
{
    private ParticleSystem[] systems;

    void OnEnable()
    {
        //Resetting the particle system
        systems = GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem system in systems)
        {
            system.Stop(true);
            system.Clear(true);
        }

        //Plays the particle system, one frame later to allow the system to reset itself
        StartCoroutine("WaitFrame");
    }

    IEnumerator WaitFrame()
    {
        // Waiting one frame lets the stopped and cleared systems settle before Play restarts them.
        yield return null;
        foreach (ParticleSystem system in systems)
        {
            system.Play(true);
        }
    }
}
