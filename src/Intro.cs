/*
 * Stops the intro animation and the first four scrollers, then loads the 3Levels scene 2.5 seconds
 * later.
 */
using UnityEngine;

public class Intro : MonoBehaviour {

    public Animator anim;
    public Scroller[] scrolls;

    public void DisableAnim () {

        anim.enabled = false;
        Invoke("GoLevels", 2.5f);

        for (int i = 0; i < 4; i++) {
            scrolls[i].enabled = false;
        }

    }

    void GoLevels () {

        Application.LoadLevel("3Levels");

    }

}
