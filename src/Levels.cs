/*
 * Level-select menu that enables buttons according to stored progress; Escape returns to 1Main.
 */
using UnityEngine;
using UnityEngine.UI;

public class Levels : MonoBehaviour {

    public Button[] levels;

    void Start () {

        int progress = PlayerPrefs.GetInt("AppNightmare");

        for (int i = 0; i < 14; i++) {
            // Progress p leaves buttons 0 to p-2 usable; for example, p = 3 unlocks buttons 0 and
            // 1.
            if (progress < (i+2)) {
                levels[i].interactable = false;
            }
        }

    }

    void Update () {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Application.LoadLevel("1Main");
        }
    }

    public void GoLevel (int i) {

        Application.LoadLevel("Level" + i);

    }

}
