/*
 * On player contact, passes its points to TakePotion, then hides itself.
 */
using UnityEngine;

public class Potion : MonoBehaviour {
	public int point;
    void OnTriggerEnter2D ( Collider2D other){
		if (other.tag == "Player"){
			other.GetComponent<Player>().TakePotion(point);
			gameObject.SetActive(false);
		}
	}

}
