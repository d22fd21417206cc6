/*
 * Binds a settings panel to engine settings: audio mixer volumes, quality level, full screen and
 * resolution. Awake finds the dropdowns, sliders and toggle by child name, fills the quality
 * dropdown from the engine's quality names and copies the current values into the controls.
 * OnEnable repeats that copy each time the panel reappears, and Start then overrides the
 * resolution and full-screen controls. The public setters are the handlers the controls call; they
 * turn slider positions into decibels and resolution indexes into fixed sizes.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class SettingsManager : MonoBehaviour
{
    [Header("UI Components")]

    private TMP_Dropdown resolutionDropdown;
    private TMP_Dropdown graphicsQualityDropdown;
    private Slider masterVolumeSlider;
    private Slider sfxVolumeSlider;
    private Slider musicVolumeSlider;
    private Toggle fullScreenToggle;
    public AudioMixer audioMixer;


    Resolution[] resolutions;

    void Start()
    {
        // Start runs after Awake and OnEnable, so these assignments replace the full-screen state
        // copied earlier. Unlike SetIsOnWithoutNotify, isOn raises the toggle's change event when
        // the value differs.
        resolutionDropdown.value = 0; //should set to 0 by default
        resolutionDropdown.RefreshShownValue();
        fullScreenToggle.isOn = false; //Should be false by default, unless serialized changes
        graphicsQualityDropdown.value = QualitySettings.GetQualityLevel(); //The current quality level
        resolutionDropdown.RefreshShownValue();
    }

    void Awake()
    {
        foreach (TMP_Dropdown component in GetComponentsInChildren<TMP_Dropdown>())
        {
            Debug.Log("DDL: " + component.gameObject.name);
            if (component.gameObject.name.Equals("ResolutionDropdown"))
            {
                resolutionDropdown = component;
            }
            else if (component.gameObject.name.Equals("GraphicsQualityDropdown"))
            {
                graphicsQualityDropdown = component;
            }
        }

        foreach (Slider component in GetComponentsInChildren<Slider>())
        {
            Debug.Log("SL: " + component.gameObject.name);
            if (component.gameObject.name.Equals("MasterVolumeSlider"))
            {
                masterVolumeSlider = component;
            }
            else if (component.gameObject.name.Equals("SFXVolumeSlider"))
            {
                sfxVolumeSlider = component;
            }
            else if (component.gameObject.name.Equals("MusicVolumeSlider"))
            {
                musicVolumeSlider = component;
            }
        }

        // Takes the first Toggle found in the hierarchy, so the full-screen toggle must be the
        // first active toggle under this object.
        fullScreenToggle = GetComponentInChildren<Toggle>();

        graphicsQualityDropdown.ClearOptions();
        List<TMP_Dropdown.OptionData> optionsList = new List<TMP_Dropdown.OptionData>();
        // Option i is quality level i, so the dropdown index passed to SetQuality matches the
        // QualitySettings levels.
        for (int i = 0; i < QualitySettings.names.Length; i++)
        {
            optionsList.Add(new TMP_Dropdown.OptionData(QualitySettings.names[i]));
        }

        graphicsQualityDropdown.options = optionsList;

        SetUIElementsToCurrentSettingsValues();
    }

    private void OnEnable()
    {
        SetUIElementsToCurrentSettingsValues();
    }

    private void SetUIElementsToCurrentSettingsValues()
    {
        // The WithoutNotify setters update these controls without firing their change events; the
        // slider assignments below do fire them.
        fullScreenToggle.SetIsOnWithoutNotify(Screen.fullScreen);

        // Set current graphics quality
        graphicsQualityDropdown.SetValueWithoutNotify(QualitySettings.GetQualityLevel());

        // Set current audio levels
        audioMixer.GetFloat("MasterVolume", out float tempMasterVolume);
        audioMixer.GetFloat("SFXVolume", out float tempSFXVolume);
        audioMixer.GetFloat("MusicVolume", out float tempMusicVolume);

        // Mixer values are in decibels, and 10^(dB/20) turns them into a linear slider position;
        // for example, -20 dB gives 0.1 and 0 dB gives 1.
        masterVolumeSlider.value = Mathf.Pow(10f, tempMasterVolume / 20);
        sfxVolumeSlider.value = Mathf.Pow(10f, tempSFXVolume / 20);
        musicVolumeSlider.value = Mathf.Pow(10f, tempMusicVolume / 20);
    }

    public void setVolume(float volume)
    {
        // Inverse of the slider conversion: position 0.5 becomes about -6.02 dB, and position 1
        // becomes 0 dB.
        audioMixer.SetFloat("MasterVolume", Mathf.Log10(volume) * 20);
    }

    public void setSFX(float volume)
    {
        audioMixer.SetFloat("SFXVolume", Mathf.Log10(volume) * 20);
    }

    public void setMusic(float volume)
    {
        audioMixer.SetFloat("MusicVolume", Mathf.Log10(volume) * 20);
    }

    public void SetQuality(int qualityIndex)
    {
        QualitySettings.SetQualityLevel(qualityIndex);
    }

    public void setFullScreen(bool isFullScreen)
    {
        Screen.fullScreen = isFullScreen;
    }

    public void setResolution(int resolutionIndex)
    {
        Resolution resolution = new Resolution();

        // Each index maps to a fixed size, from 3840x2160 at 0 down to 1024x576 at 7, and the
        // current full-screen state is kept.
        switch (resolutionIndex)
        {
            case 0: //4k
                resolution.width = 3840;
                resolution.height = 2160;
                break;

            case 1: //1440
                resolution.width = 2560;
                resolution.height = 1440;
                break;

            case 2: //1080
                resolution.width = 1920;
                resolution.height = 1080;
                break;

            case 3: //HD+
                resolution.width = 1600;
                resolution.height = 900;
                break;

            case 4:
                resolution.width = 1366;
                resolution.height = 768;
                break;

            case 5:
                resolution.width = 1280;
                resolution.height = 720;
                break;

            case 6:
                resolution.width = 1152;
                resolution.height = 648;
                break;

            case 7:
                resolution.width = 1024;
                resolution.height = 576;
                break;
        }

        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void SetReceiveTutorialMail(bool receiveMail)
    {
        Debug.Log("STTM: "+ receiveMail);
        MailWindow.SetMailNotifications(receiveMail);
    }
}
