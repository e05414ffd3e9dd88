using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This is a simple script to control settings variables and setup UI.
/// </summary>
public class UISettings : MonoBehaviour
{
    public bool isActive = true;
    public Image targetImage;
    public Color activeColor;
    public Color inactiveColor;
    // name of test variables. the name will be saved in PlayerPrefs to store the settings before closing
    public string settingName;


    // Start is called before the first frame update
    void Start()
    {
        // We need to load the settings from PlayerPrefs
        if (PlayerPrefs.GetInt(settingName, 1) == 1)
        {
            // With nothing stored, the default of 1 turns the setting on.
            isActive = true;
        }
        else
        {
            isActive = false;
        }
        // SoundManager.Instance is set in Awake, so it is available here in Start when both share
        // a scene.
        UpdateState();
    }

    void UpdateState()
    {
        if (isActive)
        {
            // settingName serves as both the PlayerPrefs key and the exposed mixer parameter. 0 dB
            // is full level and -80 dB is the mixer floor.
            targetImage.color = activeColor;
            // load the mixer setting
            SoundManager.Instance.mainMixer.SetFloat(settingName, 0);
        }
        else
        {
            targetImage.color = inactiveColor;
            // mute the sound of the mixer
            SoundManager.Instance.mainMixer.SetFloat(settingName, -80);
        }
    }
    // is the active is false,set to true; or set to false.
    public void SetSettings()
    {
        // The new state is stored before the mixer changes, so it survives a restart.
        isActive = !isActive;

        // PlayerPrefs only supports int and float value to save.
        // If isActive is true then save the int number 1. Else save 0
        if (isActive)
        {
            PlayerPrefs.SetInt(settingName, 1);
        }
        else
        {
            PlayerPrefs.SetInt(settingName, 0);
        }

        // Update the sound state
        UpdateState();
    }
}
