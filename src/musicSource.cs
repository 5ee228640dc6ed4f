/*
 * The menu's music source: once slowMute is set, its volume falls each frame until it is 0, in
 * about the time the screen takes to fade before the level loads.
 */
using UnityEngine;

public class musicSource : MonoBehaviour {

    public bool slowMute;

    AudioSource thisAudioSource;

    void Awake() {
        thisAudioSource = GetComponent<AudioSource>();
    }

    void Update() {
        if (slowMute && thisAudioSource.volume > 0) {
            thisAudioSource.volume = Mathf.Max(0, thisAudioSource.volume - 2.5f * Time.deltaTime);
        }
    }
}
