/*
 * Drives a volume slider: each change sets a target position, and a coroutine steps the applied
 * volume toward it at 4000 units per second while a looping test sound plays, so the user hears
 * the level while dragging. When the left button is up and the target is reached, the position is
 * saved and the test sound fades out. AudioVolumeManager and LoopAudio are taken from the same
 * GameObject in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AudioVolumeSettingSd : MonoBehaviour
{
    public Slider itsAudioVolumeSlider;
    public Text itsAudioVolumeDisplay;
    /// <summary>
    /// Read once in Start to decide whether the slider starts interactable.
    /// </summary>
    public bool isSelfAvail;

    private AudioVolumeManager itsAudioVolumeManager;
    private LoopAudio itsLoopAudio;

    /// <summary>
    /// Target is the slider's latest value; current is the value applied so far, moved toward the
    /// target by AudioTestSequence.
    /// </summary>
    private float itsTargetPosition;
    private float itsCurrentPosition;

    private bool isOperationAvail;

    // 音声テスト再生中
    private bool isAudioTestOn;

    // init
    private void Awake()
    {
        itsAudioVolumeManager = GetComponent<AudioVolumeManager>();
        itsLoopAudio = GetComponent<LoopAudio>();
    }

    private void Start()
    {
        // Every Awake on a GameObject runs before any Start, so the manager has already loaded the
        // stored position and the slider opens at the saved value.
        itsTargetPosition = itsAudioVolumeManager.RefVolumePosition();
        itsCurrentPosition = itsTargetPosition;

        // SetValueWithoutNotify keeps this initial set from firing the change event and starting a
        // test playback.
        itsAudioVolumeSlider.SetValueWithoutNotify(itsCurrentPosition);

        if (itsAudioVolumeDisplay)
        {
            // Shows a percentage: position 853 becomes 85.3, formatted without decimals as "85".
            itsAudioVolumeDisplay.text = (itsCurrentPosition / 10.0f).ToString("N0");
        }

        SetOperationAvail(isSelfAvail);
    }

    // 操作可能状態
    public void SetOperationAvail(bool theValue)
    {
        // While false, ChangeAudioVolume ignores slider changes, so neither the display nor the
        // volume moves.
        isOperationAvail = theValue;

        itsAudioVolumeSlider.interactable = theValue;
    }

    public void ChangeAudioVolume(float theValue)
    {
        if (isOperationAvail)
        {
            // isAudioTestOn keeps a single test sequence running; later slider moves during it
            // only update the target.
            if (!isAudioTestOn)
            {
                // Fades the test sound in over 0.25 seconds.
                itsLoopAudio.PlayAudio(0.25f);

                isAudioTestOn = true;

                StartCoroutine("AudioTestSequence");
            }

            itsTargetPosition = theValue;

            if (itsAudioVolumeDisplay)
            {
                // %表記
                itsAudioVolumeDisplay.text = Mathf.RoundToInt(theValue / 10.0f).ToString();
            }
        }
    }

    // 音声テスト再生（マウスボタンを押している間）
    private IEnumerator AudioTestSequence()
    {
        // Runs while the left button is held or the applied value still lags the target, so a drag
        // keeps the sound playing even when the value stops changing.
        while (Input.GetMouseButton(0) || itsTargetPosition != itsCurrentPosition)
        {
            if (itsTargetPosition != itsCurrentPosition)
            {
                if (itsTargetPosition < itsCurrentPosition)
                {
                    // At 4000 units per second a full 0-1000 sweep takes 0.25 seconds; any
                    // overshoot is clamped to the target.
                    itsCurrentPosition -= 4000.0f * Time.deltaTime;

                    if (itsCurrentPosition < itsTargetPosition)
                    {
                        itsCurrentPosition = itsTargetPosition;
                    }
                }
                else
                {
                    itsCurrentPosition += 4000.0f * Time.deltaTime;

                    if (itsTargetPosition < itsCurrentPosition)
                    {
                        itsCurrentPosition = itsTargetPosition;
                    }
                }

                // Rounded to whole units before reaching the manager, which clamps to 0-1000.
                itsAudioVolumeManager.SetVolumePosition(Mathf.RoundToInt(itsCurrentPosition));
            }

            yield return null;
        }

        // Brief wait before saving and fading the sound out; a slider change in this window runs
        // the sequence again, so its target is applied and saved.
        yield return new WaitForSeconds(0.1f);

        if (itsTargetPosition != itsCurrentPosition)
        {
            // The restart leaves isAudioTestOn true, so the sound keeps playing and only the new
            // sequence saves and stops it.
            StartCoroutine("AudioTestSequence");
            yield break;
        }

        // Saving only after the value settles writes PlayerPrefs once per adjustment rather than
        // every frame.
        itsAudioVolumeManager.SavePrefs();

        isAudioTestOn = false;

        itsLoopAudio.StopAudio(0.5f);
    }
}
