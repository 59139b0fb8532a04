/*
 * Main menu: on first run it stores progress 1 and health 10, keeps the screen awake, and toggles
 * global volume with a matching label, alongside scene, link and quit actions.
 */
using UnityEngine;
using UnityEngine.UI;

public class Main : MonoBehaviour {

    public Text soundText;

    // Use this for initialization
    void Start () {

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        if (!PlayerPrefs.HasKey("AppNightmare")) {
            PlayerPrefs.SetInt("AppNightmare", 1);
        }

        if (!PlayerPrefs.HasKey("AppNightmareHealth")) {
            PlayerPrefs.SetInt("AppNightmareHealth", 10);
        }

        SetSound();

        // An ad is shown only after progress has moved past its first value, so a new player sees
        // none on the menu.
        if (PlayerPrefs.GetInt("AppNightmare") != 1) {
            GameObject.Find("Ads").GetComponent<Ads>().show();
        }

    }

    public void GoIntro () {
        Application.LoadLevel("2Intro");
    }

    void SetSound() {

        if (AudioListener.volume == 0) {
            soundText.text = "SOUND = OFF";
        } else {
            soundText.text = "SOUND = ON";
        }

    }

    public void SetSoundVolume () {
        // Toggles between exactly 0 and 1; any nonzero volume counts as on and is set to 0.
        if (AudioListener.volume == 0) {
            AudioListener.volume = 1;
        } else {
            AudioListener.volume = 0;
        }

        SetSound();

    }

    public void openUrl(string s) {
        Application.OpenURL(s);
    }

    public void QuitGame () {

        Application.Quit();

    }

}
