/*
 * Deactivates its own GameObject whenever Disable is invoked.
 */
using UnityEngine;

public class SetDisable : MonoBehaviour {
	void Disable (){
		gameObject.SetActive (false);
	}
}
