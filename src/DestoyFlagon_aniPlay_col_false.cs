/*
 * When obj is destroyed, this fires the action trigger, disables the collider, plays SE and saves
 * a key built from the scene and object name; on later loads Start finds the key and restores that
 * state silently.
 */
using UnityEngine;

public class DestoyFlagon_aniPlay_col_false : MonoBehaviour {

	public Animator ani;
	public AudioSource audi;
	public AudioClip SE;
	public Collider2D col;
	public GameObject obj;

	void Start () {
		if (PreviewLabs.PlayerPrefs.HasKey("FLAG"+Application.loadedLevelName+this.gameObject.name))
		{
			ani.SetTrigger ("action");
			col.enabled = false;
			Destroy (this);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (obj == null) {
			ani.SetTrigger ("action");
			col.enabled = false;
			audi.PlayOneShot (SE);
			PreviewLabs.PlayerPrefs.SetInt("FLAG"+Application.loadedLevelName+this.gameObject.name,1);
			Destroy (this);
		}
	}
}
