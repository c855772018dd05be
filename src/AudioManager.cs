/*
 * Publishes itself as instance in Start, holds four sound clips, and stops or starts its music
 * AudioSource on request.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;
    public AudioClip ballonFish;
    public AudioClip fart;
    public AudioClip jellyFish;
    public AudioClip scaryGeyzer;
    public AudioSource music;

    void Start()
    {
        instance = this;
    }

    public void StopSound()
    {
        music.Stop();
    }

    public void PlaySound()
    {
        music.Play();
    }
}
