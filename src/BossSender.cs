/*
 * When the player touches this trigger, it hides itself and three seconds later activates the
 * boss, counting it as a living enemy.
 */
using UnityEngine;

public class BossSender : MonoBehaviour {
	public GameObject boss;
	public UIManager manager;
	
    void OnTriggerEnter2D ( Collider2D other){
		if (other.tag == "Player"){
			Invoke("SendBoss",3f);
			gameObject.SetActive(false);
		}
	}
	void SendBoss (){
		manager.livingEnemies++;
		boss.SetActive (true);
	}
}
