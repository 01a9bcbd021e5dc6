/*
 * Plays the named FMOD event once at the main camera's position.
 */
using UnityEngine;

public class ButtonAudio : MonoBehaviour {

    public string audioEventName;

    public void PlaySound()
    {
        FMOD_StudioSystem.instance.PlayOneShot(audioEventName, Camera.main.transform.position);
    }
}
