/*
 * Keeps a master volume as an integer position from 0 to 1000 and applies it to
 * AudioListener.volume on an exponential curve, so equal position steps give roughly even loudness
 * steps. Awake loads the stored position from PlayerPrefs when a key is set, SetVolumePosition
 * changes it and SavePrefs writes it back; with an empty key nothing is read or written.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioVolumeManager : MonoBehaviour
{
    public string itsPrefsKey; // 空欄時はセーブ・ロード無し設定
    public int itsDefaultPosition; // デフォルト値(0-1000)

    private int itsCurrentPosition = 0;

    // prefs
    private void Awake()
    {
        if (0 < itsPrefsKey.Length)
        {
            // The stored value is clamped again, so an out-of-range saved number still yields a
            // position in 0-1000.
            itsCurrentPosition = Mathf.Clamp(PlayerPrefs.GetInt(itsPrefsKey, itsDefaultPosition), 0, 1000);
        }
        else
        {
            itsCurrentPosition = Mathf.Clamp(itsDefaultPosition, 0, 1000);
        }
        SetAudioVolume(itsCurrentPosition);
    }

    // 音量をセットする
    public void SetVolumePosition(int thePosition)
    {
        itsCurrentPosition = Mathf.Clamp(thePosition, 0, 1000);
        SetAudioVolume(itsCurrentPosition);
    }

    // 線形音量(0-1)を音量位置(0-1000)に変換して返す
    public int LinearToPosition(float theLinearPosition)
    {
        // Inverse of SetAudioVolume's curve: linear 0 gives 0, 1 gives 1000, and 0.5 gives log
        // base 101 of 51 times 1000, about 852.
        return Mathf.RoundToInt(Mathf.Log(theLinearPosition * 100.0f + 1.0f, 101.0f) * 1000.0f);
    }

    // 現在の音量位置(0-1000)を返す
    public int RefVolumePosition()
    {
        return itsCurrentPosition;
    }

    // 音量をPlayerPrefsにセーブする
    public void SavePrefs()
    {
        if (0 < itsPrefsKey.Length)
        {
            PlayerPrefs.SetInt(itsPrefsKey, itsCurrentPosition);
        }
    }

    // 音量位置(0で無音、1000で最大)をAudioListenerの音量に変換してセットする
    private void SetAudioVolume(int thePosition)
    {
        // Position p gives (101^(p/1000) - 1) / 100, so 0 gives 0, 1000 gives 1 and 500 gives
        // about 0.09.
        AudioListener.volume = Mathf.Clamp01((Mathf.Pow(101.0f, thePosition * 0.001f) - 1.0f) / 100.0f);
    }
}
