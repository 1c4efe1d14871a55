/*
 * Shows targetobj once the watched obj is destroyed, plays a sound and saves a per-scene flag. On
 * later loads the flag shows targetobj at start. Destroy(this) removes only this component, not
 * the GameObject.
 */
using UnityEngine;

public class objon : MonoBehaviour {
	public AudioSource audi;
	public AudioClip SE;
	public GameObject targetobj;
	public GameObject obj;
	bool On;

	// Use this for initialization
	void Start () {
		if(PlayerPrefs.HasKey("FLAG"+Application.loadedLevelName+gameObject.name)){
			targetobj.SetActive(true);
			Destroy(this);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(obj==null){
			targetobj.SetActive(true);
			audi.PlayOneShot(SE);
			PlayerPrefs.SetInt("FLAG"+Application.loadedLevelName+gameObject.name,1);
			Destroy(this);
		}
	}
}
