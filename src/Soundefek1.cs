using UnityEngine;

public class Soundefek1 : MonoBehaviour
{
    private AudioSource source;

    private void Awake()
    {
        source = GetComponent<AudioSource>();
    }

    // Plays the clip from the start at each call, so each shot has its sound.
    public void ChangeBGM(AudioClip music)
    {
        source.clip = music;
        source.Play();
    }
}
