using UnityEngine;

/// <summary>
/// The pet: plays its animations on its Animator and its sounds on its AudioSource.
/// </summary>
public class Character : MonoBehaviour
{
    public static Character instance;

    void Start()
    {
        instance = this;
    }

    public void PlayAnimation(string animationName)
    {
        GetComponent<Animator>().Play(animationName);
    }

    public void PlayCharacterSound(AudioClip clip)
    {
        GetComponent<AudioSource>().clip = clip;
        GetComponent<AudioSource>().Play();
    }

    public void StopCharacterSound()
    {
        GetComponent<AudioSource>().Stop();
    }
}
