/*
 * Links a child slider to the mixer's MasterVolume parameter, converting between the slider's
 * linear value and decibels in both directions.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class VolumePanel : MonoBehaviour
{

    public AudioMixer audioMixer;
    private Slider masterVolumeSlider;


    private void Awake()
    {
        masterVolumeSlider = GetComponentInChildren<Slider>();
    }

    public void setVolume(float volume)
    {
        // A slider value of 0.5 gives 20 × log10(0.5) ≈ -6 dB, and 1 gives 0 dB.
        audioMixer.SetFloat("MasterVolume", Mathf.Log10(volume) * 20); ;
    }

    void OnEnable()
    {
        float volumeValue;
        audioMixer.GetFloat("MasterVolume", out volumeValue);
        masterVolumeSlider.value = Mathf.Pow(10, volumeValue / 20);
    }


}
