/*
 * Plays this object's AudioSource whenever PlayS is called.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour {
	private AudioSource sounder;
	
	void Start (){
		sounder = GetComponent<AudioSource>();
	}
	
	public void PlayS () {
		sounder.Play();
	}
}
