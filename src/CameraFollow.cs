/*
 * Smoothly moves the camera toward the target, clamped to fixed X and Y ranges, and provides
 * actions that load the levels scene or reload the current one.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {
	public Vector2 minMaxX; //x: minimum, y: maximum
	public Vector2 minMaxY; //x: minimum, y: maximum
	public Transform target;
	
	void FixedUpdate () {

		// Inside FixedUpdate, deltaTime is the fixed step, so a 0.02 s step gives a factor of 0.2,
		// covering a fifth of the remaining gap.
		float newX = Mathf.Lerp (transform.position.x, target.position.x, 10 * Time.deltaTime);
		// Clamping after the lerp keeps the camera inside its bounds even when the target goes
		// past them.
		newX = Mathf.Clamp (newX, minMaxX.x, minMaxX.y);

		float newY = Mathf.Lerp (transform.position.y, target.position.y, 10 * Time.deltaTime);
		newY = Mathf.Clamp (newY, minMaxY.x, minMaxY.y);

		transform.position = new Vector3 (newX, newY, transform.position.z);
	}
	public void GoLevels(){
		Application.LoadLevel("3Levels");
	}
	public void RestartLevel(){
		Application.LoadLevel(Application.loadedLevel);
	}
}
