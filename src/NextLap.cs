/*
 * Tells the UI manager a lap starts whenever the player enters.
 */
using UnityEngine;

public class NextLap : MonoBehaviour {
	public UIManager manager;
    void OnTriggerEnter2D ( Collider2D other){
		if (other.tag == "Player"){
			manager.LapStart();
			}
	}
}
