/*
 * Starts the assigned AudioSource whenever something calls AudiPlay on it.
 */
using UnityEngine;

public class Fanfare : MonoBehaviour {
	public AudioSource audi;

	public void AudiPlay(){
		audi.Play();
	}
}
