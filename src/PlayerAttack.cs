/*
 * Deals its damage once to each Enemy-tagged collider entering its trigger, and relays calls that
 * end the player's attack, play a sound by index, or enable the fire object.
 */
using UnityEngine;

public class PlayerAttack : MonoBehaviour {

    public Player plyr;

    public int damage;

    public GameObject fire;

    public AudioClip[] sounds;

    void OnTriggerEnter2D (Collider2D other) {

        if (other.tag == "Enemy") {
            other.GetComponent<Enemy>().TakeDamage(damage);
        }

    }

    public void FightingFalse () {
        plyr.FightingFalse();
    }

    void PlaySound (int i) {
        GetComponent<AudioSource>().PlayOneShot(sounds[i]);
    }

    void FireActive () {

        fire.SetActive(true);

    }

}
