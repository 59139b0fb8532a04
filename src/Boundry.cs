/*
 * Places this object at horizontal viewport fraction f, vertically centred, ten units from the
 * camera.
 */
using UnityEngine;

public class Boundry : MonoBehaviour {
	
	public float f;
	void Start (){
		Vector3 v = Camera.main.ViewportToWorldPoint(new Vector3(f, 0.5f, 10));
		transform.position = v;
	}
}
