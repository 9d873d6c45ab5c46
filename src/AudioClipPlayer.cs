/*
 * Plays short sound effects through the AudioSource on this GameObject, reached through static
 * methods so any script can trigger a sound without holding a reference. Awake stores this
 * instance and its AudioSource in static fields, and each Play method passes one clip and its
 * volume, both set in the inspector, to PlayOneShot. Because PlayOneShot is used, a new sound does
 * not cut off one still playing. Awake must have run before any Play method is called.
 */
using UnityEngine;

public class AudioClipPlayer : MonoBehaviour
{
    public AudioClip itsClearClip;
    /// <summary>
    /// Each volume field is the volume scale handed to PlayOneShot together with the clip declared
    /// just above it.
    /// </summary>
    public float itsClearVolume;
    public AudioClip itsFailClip;
    public float itsFailVolume;
    public AudioClip itsSelectClip;
    public float itsSelectVolume;
    public AudioClip itsKeyClip;
    public float itsKeyVolume;
    public AudioClip itsAcceptClip;
    public float itsAcceptVolume;
    public AudioClip itsRejectClip;
    public float itsRejectVolume;
    public AudioClip itsCheckClip;
    public float itsCheckVolume;
    public AudioClip itsDoorMoveClip;
    public float itsDoorMoveVolume;
    public AudioClip itsDoorStopClip;
    public float itsDoorStopVolume;

    /// <summary>
    /// Set in Awake; if several objects carry this component, the last one to wake is the one every
    /// static call uses.
    /// </summary>
    private static AudioClipPlayer itsPlayerInstance;
    private static AudioSource itsAudio;

    void Awake()
    {
        itsPlayerInstance = this;
        // The source itself only plays sounds; each Play call supplies its own clip and volume.
        itsAudio = GetComponent<AudioSource>();
    }

    public static void PlayClear()
    {
        itsAudio.PlayOneShot(itsPlayerInstance.itsClearClip, itsPlayerInstance.itsClearVolume);
    }
    public static void PlayFail()
    {
        itsAudio.PlayOneShot(itsPlayerInstance.itsFailClip, itsPlayerInstance.itsFailVolume);
    }
    public static void PlaySelect()
    {
        itsAudio.PlayOneShot(itsPlayerInstance.itsSelectClip, itsPlayerInstance.itsSelectVolume);
    }
    public static void PlayKey()
    {
        itsAudio.PlayOneShot(itsPlayerInstance.itsKeyClip, itsPlayerInstance.itsKeyVolume);
    }
    public static void PlayAccept()
    {
        itsAudio.PlayOneShot(itsPlayerInstance.itsAcceptClip, itsPlayerInstance.itsAcceptVolume);
    }
    public static void PlayReject()
    {
        itsAudio.PlayOneShot(itsPlayerInstance.itsRejectClip, itsPlayerInstance.itsRejectVolume);
    }
    public static void PlayCheck()
    {
        itsAudio.PlayOneShot(itsPlayerInstance.itsCheckClip, itsPlayerInstance.itsCheckVolume);
    }
    public static void PlayDoorMove()
    {
        itsAudio.PlayOneShot(itsPlayerInstance.itsDoorMoveClip, itsPlayerInstance.itsDoorMoveVolume);
    }
    public static void PlayDoorStop()
    {
        itsAudio.PlayOneShot(itsPlayerInstance.itsDoorStopClip, itsPlayerInstance.itsDoorStopVolume);
    }
}
