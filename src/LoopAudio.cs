/*
 * Plays the GameObject's AudioSource as a loop with timed fades, stepping through OFF, START, ON
 * and STOP. PlayAudio and StopAudio only set the phase and fade speed; the PlaySequence coroutine,
 * started from OFF, moves a 0-1 volume rate each frame and scales the source's original volume by
 * it. Once a fade out reaches zero it stops the source and returns to OFF.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoopAudio : MonoBehaviour
{
    private AudioSource itsAudioSource;

    /// <summary>
    /// Source volume captured in Start; every fade scales this value, so the inspector volume is
    /// the ceiling.
    /// </summary>
    private float itsBaseVolume;
    private float itsVolumeRate;
    private float itsVolumeSpeed;

    private enumLoopAudioPhase itsPhase;
    private bool isActive;

    private enum enumLoopAudioPhase
    {
        OFF,
        START,
        ON,
        STOP
    }

    // init
    private void Start()
    {
        itsAudioSource = GetComponent<AudioSource>();

        itsBaseVolume = itsAudioSource.volume;
    }

    // PLAY
    public void PlayAudio(float theDelay)
    {
        // Only OFF and STOP react; a call during START or ON changes nothing.
        switch (itsPhase)
        {
            case enumLoopAudioPhase.OFF:
                // VOLUME:0 -> PLAYING
                itsPhase = enumLoopAudioPhase.START;

                if (0.0f < theDelay)
                {
                    itsVolumeRate = 0.0f;
                    // A delay of 0.25 seconds gives a speed of 4 per second, so the rate climbs
                    // from 0 to 1 in 0.25 seconds.
                    itsVolumeSpeed = 1.0f / theDelay;
                }
                else
                {
                    // With no delay the volume is full at once and the coroutine moves to ON on
                    // its next step.
                    itsVolumeRate = 1.0f;
                    itsVolumeSpeed = 1.0f;
                }

                itsAudioSource.volume = itsBaseVolume * itsVolumeRate;

                StartCoroutine("PlaySequence");
                break;

            // Reversing a fade out reuses the running coroutine and keeps the current rate, so the
            // fade in resumes from the present level.
            case enumLoopAudioPhase.STOP:
                // KEEP PLAYING
                itsPhase = enumLoopAudioPhase.START;

                if (0.0f < theDelay)
                {
                    itsVolumeSpeed = 1.0f / theDelay;
                }
                else
                {
                    itsVolumeRate = 1.0f;
                    itsVolumeSpeed = 1.0f;
                }

                itsAudioSource.volume = itsBaseVolume * itsVolumeRate;
                break;
        }
    }

    // STOP
    public void StopAudio(float theDelay)
    {
        // Only START and ON react; during OFF or STOP the call is ignored.
        switch (itsPhase)
        {
            case enumLoopAudioPhase.START:
            case enumLoopAudioPhase.ON:
                // PLAYING -> VOLUME:0
                itsPhase = enumLoopAudioPhase.STOP;

                if (0.0f < theDelay)
                {
                    itsVolumeSpeed = 1.0f / theDelay;
                }
                else
                {
                    // With no delay the rate is already 0, so the coroutine ends on its next step.
                    itsVolumeRate = 0.0f;
                    itsVolumeSpeed = 1.0f;
                }
                break;
        }
    }

    // PLAY SEQ
    private IEnumerator PlaySequence()
    {
        itsAudioSource.Play();

        isActive = true;

        while (isActive)
        {
            switch (itsPhase)
            {
                case enumLoopAudioPhase.START:
                    // VOLUME:0 -> PLAYING
                    itsVolumeRate += itsVolumeSpeed * Time.deltaTime;

                    if (1.0f < itsVolumeRate)
                    {
                        itsVolumeRate = 1.0f;
                        itsPhase = enumLoopAudioPhase.ON;
                    }
                    itsAudioSource.volume = itsBaseVolume * itsVolumeRate;
                    break;

                case enumLoopAudioPhase.STOP:
                    // PLAYING -> VOLUME:0
                    itsVolumeRate -= itsVolumeSpeed * Time.deltaTime;

                    if (itsVolumeRate < 0.0f)
                    {
                        itsVolumeRate = 0.0f;
                        // FIN
                        isActive = false;
                    }
                    itsAudioSource.volume = itsBaseVolume * itsVolumeRate;
                    break;
            }

            // Skipping the yield on the final step stops the source in the same frame the rate
            // reaches zero.
            if (isActive)
            {
                yield return null;
            }
        }

        itsAudioSource.Stop();

        // Back in OFF, the next PlayAudio starts a fresh coroutine.
        itsPhase = enumLoopAudioPhase.OFF;
    }

}
