/*
 * Plays the attached AudioSource and, each frame, moves its volume toward a limit scaled by the
 * global audio level, following the global mute flags.
 */
using UnityEngine;

public class effectsMusic : MonoBehaviour {

    AudioSource thisAudioSource;

    public float volumeLimit;

    void Start () {
	
        if (!globalManager.isAudioMusicMute)
        {
            gameObject.SetActive(false);
        }

       thisAudioSource = gameObject.GetComponent<AudioSource>();

       thisAudioSource.Play();

       volumeLimit *= globalManager.audioNormalized;

       if (globalManager.isAudioEffectsMute)
       {
           thisAudioSource.mute = true;
       }


	}
	
	// Update is called once per frame
	void Update () {
	
        // Volume changes by 0.01 per second, so rising from 0 to a limit of 0.5 takes about 50
        // seconds.
        if (thisAudioSource.volume < volumeLimit)
        {
            thisAudioSource.volume += Time.deltaTime * 0.01f;
        }
        if (thisAudioSource.volume > volumeLimit)
        {
            thisAudioSource.volume -= Time.deltaTime * 0.01f;
        }

	}
}
