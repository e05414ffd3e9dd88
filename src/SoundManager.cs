/*
 * Plays one-shot sound effects for game events through a single AudioSource, with one public
 * method per event, reached through the Singleton Instance. mainMixer is public so settings code
 * can set its exposed parameters.
 */
using UnityEngine;
using UnityEngine.Audio;

public class SoundManager : Singleton<SoundManager>
{
    // Audio
    public AudioMixer mainMixer;
    public AudioSource audioSource;

    [Header("Clips")]
    // use the serialize field to set the audio clips in the inspector
    [SerializeField] private AudioClip propsHitSound;
    [SerializeField] private AudioClip bonusSound;
    [SerializeField] private AudioClip stageCompleteSound;
    [SerializeField] private AudioClip levelCompleteSound;
    [SerializeField] private AudioClip lostSound;
    [SerializeField] private AudioClip confettiSound;


    public void PropHit()
    {
        // PlayOneShot lets clips overlap on the same source instead of cutting off one already
        // playing.
        audioSource.PlayOneShot(propsHitSound);
    }

    public void Bonus()
    {
        audioSource.PlayOneShot(bonusSound);
    }

    public void StageComplete()
    {
        audioSource.PlayOneShot(stageCompleteSound);
    }

    public void LevelComplete()
    {
        audioSource.PlayOneShot(levelCompleteSound);
    }

    public void Lost()
    {
        audioSource.PlayOneShot(lostSound);
    }

    public void Confetti()
    {
        audioSource.PlayOneShot(confettiSound);
    }
}
