/*
 * Deals this attack's damage to the Player found at start, and can deactivate its parent object.
 */
using UnityEngine;

public class EnemyAttack : MonoBehaviour {
	
	private Player playerScript;
	public int damage;
	
	void Start (){
		playerScript = GameObject.Find("Player").GetComponent<Player>();
	}
	void SendDamage (){
		playerScript.TakeDamage(damage);
	}
	void SetDisable (){
        transform.parent.gameObject.SetActive (false);
	}
}
