using UnityEngine;

// Plays the game's sound effects through one audio source per category
public class AudioManager : MonoBehaviour
{
    public enum SFXCategory
    {
        Tower,
        UI
    }

    [Header("Audio Sources")]
    public AudioSource towerSource;
    public AudioSource uiSource;
    public AudioSource specialSource;

    public void PlaySFX(AudioClip clip, SFXCategory category, float volume = 1f)
    {
        switch (category)
        {
            case SFXCategory.Tower:
                towerSource.PlayOneShot(clip, volume);
                break;
            case SFXCategory.UI:
                uiSource.PlayOneShot(clip, volume);
                break;
        }
    }

    // Wave, victory and defeat sounds
    public void PlaySpecialSFX(AudioClip clip, float volume)
    {
        specialSource.PlayOneShot(clip, volume);
    }
}
