/*
 * Keeps one persistent object that plays background music matched to the loaded level and shows
 * interstitial ads on request. Awake makes the first instance the shared one and destroys later
 * copies, and only that instance reacts to level loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;

public class Ads : MonoBehaviour {

	InterstitialAd reklamObjesi;
	public static Ads obje = null;
	public string caPub;

    public AudioClip[] sounds;
    AudioSource sounder;

    bool kept = false;
    void Awake () {

        sounder = GetComponent<AudioSource>();

		if (obje == null) {
			
			obje = this;

            sounder.Play();

            kept = true;

			DontDestroyOnLoad(this);

		} else if (this != obje) {
			Destroy (this.gameObject);
		}

	}

    void OnLevelWasLoaded(int level)
    {

        if (!kept)
        {
            return;
        }

        Time.timeScale = 1;

        // Bands: levels 0–2 use sounds[0], 3–7 use sounds[1], 8–12 use sounds[2], and 13 and up
        // use sounds[3]; for example, level 10 gives index 2.
        int i = 0;

        if (level < 3)
        {
            i = 0;
        } else if (level > 7)
        {
            if (level > 12)
            {
                i = 3;
            } else
            {
                i = 2;
            }
        } else
        {
            i = 1;
        }

        // Matching names leave the current track playing when the new level uses the same music.
        if (sounder.clip.name != sounds[i].name)
        {
            sounder.clip = sounds[i];
            sounder.Play();

        }

    }

	public void show() {

		if (reklamObjesi != null) { reklamObjesi.Destroy(); }
		StopAllCoroutines();
		reklamObjesi = new InterstitialAd(caPub);

		AdRequest areklam = new AdRequest.Builder().Build();

		reklamObjesi.LoadAd(areklam);
		StartCoroutine("ReklamiGoster");

	}

	IEnumerator ReklamiGoster() {

		while (!reklamObjesi.IsLoaded()) {yield return null;}

		reklamObjesi.Show();

	}

}
