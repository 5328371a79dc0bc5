/*
 * Plays the game's four sound effects through one AudioSource, with the clip and volume for each
 * set on the component. Awake stores the instance and its AudioSource in statics, so any script
 * can call the static Play methods without a reference; a call made before Awake has no source to
 * play through. PlayOneShot lets effects overlap instead of cutting each other off.
 */
using UnityEngine;

public class AudioClipPlayer : MonoBehaviour {
    public AudioClip   itsHitClip;
    public float       itsHitVolume;
    public AudioClip   itsFailClip;
    public float       itsFailVolume;
    public AudioClip   itsClearClip;
    public float       itsClearVolume;
    public AudioClip   itsTimeOutClip;
    public float       itsTimeOutVolume;
    private static AudioClipPlayer  itsPlayerInstance;
    private static AudioSource      itsAudio;

    private void    Awake() {
            itsPlayerInstance = this;
            itsAudio = GetComponent< AudioSource >();
    }

    public static void  PlayHit() {
            itsAudio.PlayOneShot( itsPlayerInstance.itsHitClip, itsPlayerInstance.itsHitVolume );
    }

    public static void  PlayFail() {
            itsAudio.PlayOneShot( itsPlayerInstance.itsFailClip, itsPlayerInstance.itsFailVolume );
    }

    public static void  PlayClear() {
            itsAudio.PlayOneShot( itsPlayerInstance.itsClearClip, itsPlayerInstance.itsClearVolume );
    }

    public static void  PlayTimeOut() {
            itsAudio.PlayOneShot( itsPlayerInstance.itsTimeOutClip, itsPlayerInstance.itsTimeOutVolume );
    }
}
