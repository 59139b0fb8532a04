/*
 * Runs one level as a series of waves (laps) whose sizes come from enemyCounts. It counts living
 * enemies down through EnemyDead; clearing a wave widens the camera limits, and LapStart then
 * spawns the next wave. After the last wave, or the player's death, it records progress, shows the
 * result panel and then an ad. It also drives the health and mana bars, pausing on Escape, the
 * sound toggle, and pools for enemies, damage popups and hit effects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {

    public int level;
    public GameObject[] enemy;
    public int[] enemyCounts;
    public Player player;
    public CameraFollow camScript;
    public List<GameObject> pooledObjects = new List<GameObject>();
    public Text soundText;

    /// <summary>
    /// Index of the next wave to spawn; it increases by one as each wave starts.
    /// </summary>
    int currentLap;
    [HideInInspector]
    public int livingEnemies;

    public GameObject[] objects;

    public Image[] images;

    public AudioClip[] sounds;
    AudioSource sounder;

    List<GameObject> enemies = new List<GameObject>();
    List<GameObject> hitObjects = new List<GameObject>();

    /// <summary>
    /// bools[0] means paused and bools[1] means the game is over; once the game is over, Escape no
    /// longer toggles pause.
    /// </summary>
    bool[] bools = new bool[2]; //ESCAPE - GAME

    void Start () {

        sounder = GetComponent<AudioSource>();

        player.setHealth(PlayerPrefs.GetInt("AppNightmareHealth"));

        SetLapStart();
        SetSound();

    }

    void Update () {

        // Mana refills by 1/50 per second, so it takes 50 seconds from empty to full; Image clamps
        // fillAmount at 1, which ends the refill.
        if (images[1].fillAmount != 1) {
            images[1].fillAmount += Time.deltaTime / 50;
        }

        if (Input.GetKeyDown(KeyCode.Escape)) {

            if (!bools[1]) {

                // Escape flips timeScale between 0 and 1 and shows objects[1] while paused.
                if (bools[0]) { Time.timeScale = 1; } else { Time.timeScale = 0; }

                bools[0] = !bools[0];
                objects[1].SetActive(bools[0]);

            }

        }

    }

    void SetSound () {

        if (AudioListener.volume == 0) {
            soundText.text = "SOUND = OFF";
        } else {
            soundText.text = "SOUND = ON";
        }

    }

    public void SetSoundVolume () {

        if (AudioListener.volume == 0) {
            AudioListener.volume = 1;
        } else {
            AudioListener.volume = 0;
        }

        SetSound();

    }

    public void LapStart () {

        // Adds 15 to the first component of minMaxX and shifts objects[4] by 15; SetCamera had
        // already added 15 to the second component when the previous wave was cleared.
        camScript.minMaxX += new Vector2(15, 0);
        objects[4].transform.position += new Vector3 (15, 0, 0);
        objects[5].SetActive(false);

        SetLapStart();

    }

    void SetLapStart () {

        // livingEnemies is set to the full wave size at once, so EnemyDead counts down correctly
        // even before every enemy has appeared; EnemyDead only leads toward another lap while
        // currentLap is below the array length.
        StartCoroutine(SpawnEnemy(enemyCounts[currentLap]));
        livingEnemies = enemyCounts[currentLap];
        currentLap++;

    }

    IEnumerator SpawnEnemy (int a) {

        // After a 3-second delay, one enemy appears every 0.5 to 1.5 seconds.
        yield return new WaitForSeconds(3);

        for (int i = 0; i < a; i++) {

            GameObject go = GetEnemy();

            float x; 
            // A viewport x of -0.1 or 1.1 places the enemy just beyond the left or right edge of
            // the view, with even odds.
            if (Random.value > 0.5f) { x = -0.1f; } else { x = 1.1f; }

            Vector3 v = Camera.main.ViewportToWorldPoint(new Vector3(x, 0));

            go.transform.position = new Vector3(v.x, Random.Range(-3.5f, 1.5f), 0);
            go.SetActive(true);
            yield return new WaitForSeconds(Random.value + 0.5f);

        }

    }

    public void SendDamage (Vector3 v) {

        GameObject go = GetPooledObject();
        if (go == null) {
            return;
        }

        // The popup takes the screen position of world point v; if every pooled popup is active,
        // the method returns early and skips the sound and hit effects too.
        go.transform.position = Camera.main.WorldToScreenPoint(v);
        go.SetActive(true);

        sounder.PlayOneShot(sounds[1]);

        // Three hit effects appear one unit above v, each with a random rotation.
        for (int i = 0; i < 3; i++) {

            GameObject hitObj = GetHitEffect();
            hitObj.transform.position = v + Vector3.up;
            hitObj.transform.rotation = Random.rotation;
            hitObj.SetActive(true);

        }

    }

    /// <summary>
    /// Fixed pool: returns the first inactive popup, or null, and never grows.
    /// </summary>
    GameObject GetPooledObject() {

        for (int i = 0; i < pooledObjects.Count; i++) {
            if (!pooledObjects[i].activeInHierarchy) {
                return pooledObjects[i];
            }
        }

        return null;

    }


    /// <summary>
    /// Reuses the first inactive enemy; otherwise it instantiates a random prefab and keeps it, so
    /// the pool grows only when every enemy is active.
    /// </summary>
    GameObject GetEnemy () {

        for (int i = 0; i < enemies.Count; i++) {
            if (!enemies[i].activeInHierarchy) {
                return enemies[i];
            }
        }

        GameObject go = Instantiate(enemy[Random.Range(0, enemy.Length)]);
        enemies.Add(go);

        return go;

    }

    public void EnemyDead () {

        livingEnemies--;

        // When the count reaches 0 and waves remain, the camera limit opens after 0.5 s; with none
        // left, the level is won.
        if (livingEnemies == 0) {

            if (currentLap < enemyCounts.Length) {

                Invoke("SetCamera", 0.5f);

            } else {

                StartCoroutine(GameFinished(true));

            }

        }

        sounder.PlayOneShot(sounds[0]);

    }

    void SetCamera () {
        
        camScript.minMaxX += new Vector2(0, 15);
        objects[5].SetActive(true);

    }

    public void PlayerTakeDamage (float f) {

        images[0].fillAmount = f;
        objects[0].SetActive(true);

        // A fraction at or below 0 means death: it plays sounds[2] and starts the lose sequence.
        if (f <= 0) {
            sounder.PlayOneShot(sounds[2]);
            StartCoroutine(GameFinished(false));
        }

    }

    public void PlayerTakePotion (float f) {
        images[0].fillAmount = f;
        sounder.PlayOneShot(sounds[5]);
    }

    IEnumerator GameFinished (bool win) {

        // Marks the game as over so that Escape stops toggling pause.
        bools[1] = true;

        if (win) {
            
            int healthTemp = PlayerPrefs.GetInt("AppNightmareHealth");
            // A win adds the level number to stored health even on replays; for example, winning
            // level 4 with 12 stored gives 16.
            PlayerPrefs.SetInt("AppNightmareHealth", healthTemp + level);

            int levelTemp = PlayerPrefs.GetInt("AppNightmare");

            // Progress advances only when the level just won equals the stored progress, so
            // replaying an earlier level unlocks nothing new.
            if (levelTemp == level) {
                PlayerPrefs.SetInt("AppNightmare", levelTemp + 1);
            }

            yield return new WaitForSeconds(1);
            sounder.PlayOneShot(sounds[4]);
            yield return new WaitForSeconds(1.3f);

            objects[3].SetActive(true);

        } else {
            yield return new WaitForSeconds(1);
            sounder.PlayOneShot(sounds[3]);
            yield return new WaitForSeconds(1.2f);

            objects[2].SetActive(true);

        }

        // Both outcomes end with an interstitial from the persistent Ads object, which is found by
        // name.
        GameObject.Find("Ads").GetComponent<Ads>().show();

    }

    GameObject GetHitEffect() {
        for (int i = 0; i < hitObjects.Count; i++) {
            if (!hitObjects[i].activeInHierarchy) {
                return hitObjects[i];
            }
        }

        // objects[6] is cloned for hit effects; this pool grows the same way the enemy pool does.
        GameObject go = Instantiate(objects[6]);
        hitObjects.Add(go);

        return go;
    }

    public void NextLevel () {

        // Level 15 returns to 1Main; any other level loads the next scene by build index.
        if (level == 15) {
            Application.LoadLevel("1Main");
        } else {
            Application.LoadLevel(Application.loadedLevel + 1);
        }

    }

}
