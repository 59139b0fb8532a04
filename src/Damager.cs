/*
 * Hits an enemy entering its trigger (tagged Enemy) three times, 0.2 seconds apart, with the same
 * damage each time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Damager : MonoBehaviour {

    public int damage;

    void OnTriggerEnter2D(Collider2D other) {
        if (other.tag == "Enemy") {
            StartCoroutine(TakeDamage(other.GetComponent<Enemy>()));
        }
    }

    IEnumerator TakeDamage (Enemy e) {

        for (int i = 0; i < 3; i++) {
            e.TakeDamage(damage);
            yield return new WaitForSeconds(0.2f);
        }

    }

}
