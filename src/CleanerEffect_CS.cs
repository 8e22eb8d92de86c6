/*
 * Plays a cleaning burst of foam, drops and distortion particles, with controller rumble. The
 * particles stop on a timed schedule.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CleanerEffect_CS : MonoBehaviour
{
    [SerializeField] private ParticleSystem _foam;
    [SerializeField] private ParticleSystem _drops, _distortion;

    //Variáveis
    public float _foamTime, _distortionTime;

    //Controle
    private bool _isCleaning;

    public void Clean()
    {
        // Stopping the coroutine by name first makes a fresh Clean restart the timing.
        StopCoroutine("CleaningRoutine");
        StartCoroutine("CleaningRoutine");
    }

    IEnumerator CleaningRoutine()
    {
        G.RewiredManager.Rumble(0.4f, 2, 1);

        // Stopping before Play restarts systems that are already playing.
        _foam.Stop();
        _drops.Stop();
        _distortion.Stop();

        _foam.Play();
        _drops.Play();
        _distortion.Play();

        _isCleaning = true;

        yield return new WaitForSeconds(_foamTime);
        _foam.Stop();

        // The distortion stops _foamTime + _distortionTime seconds after the start.
        yield return new WaitForSeconds(_distortionTime); //wait to end distortion
        _distortion.Stop();
    }
}
