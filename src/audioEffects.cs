/*
 * Plays the scene's sound effects: one sits in each scene on an object with an AudioSource and the
 * clips in index order. effectOn plays the clip of that index once, at the given volume scaled by
 * globalManager.audioNormalized, and nothing while the effects are muted.
 */
using UnityEngine;

public class audioEffects : MonoBehaviour {

    //click
    public const int panelChange = 0;

    public const int buyOrSelectSound = 2;

    public const int swapPageSound = 3;

    public AudioClip[] clips;

    static audioEffects current;

    AudioSource thisAudioSource;

    void Awake() {
        current = this;
        thisAudioSource = GetComponent<AudioSource>();
    }

    public static void effectOn(int index, float volume) {
        if (globalManager.isAudioEffectsMute || current == null) {
            return;
        }
        current.thisAudioSource.PlayOneShot(current.clips[index], volume * globalManager.audioNormalized);
    }
}
