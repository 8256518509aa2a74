using UnityEngine;

public class audiomanajer : MonoBehaviour
{
    private AudioSource source;

    private void Awake()
    {
        source = GetComponent<AudioSource>();
    }

    // Called every frame once the round is over, so a clip that is already on is left playing.
    public void ChangeBGM(AudioClip music)
    {
        if (source.clip == music && source.isPlaying)
        {
            return;
        }

        source.clip = music;
        source.Play();
    }
}
