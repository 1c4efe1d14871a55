/*
 * Boss room event. Entering the trigger disables the collider and plays the first animation. Once
 * the boss is destroyed, the second animation plays, the collider is re-enabled and a per-scene
 * flag is saved. On later loads with the flag set, the component removes itself at once.
 */
using UnityEngine;

public class tikakaidan_bossivent : MonoBehaviour {
	public Animation ani;
	public AudioSource audi;
	public AudioClip SE;
	public string[] aniname;
	public bool search;
	public GameObject boss;
	public Collider2D col;
	
	void Awake(){
		if(PreviewLabs.PlayerPrefs.HasKey("FLAG"+Application.loadedLevelName+gameObject.name)){
			// Awake runs before any trigger, so search here is only the serialized value.
			if(search){
				ani.Play(aniname[1]);
				col.enabled = true;
			}
			Destroy(this);
		}
	}

	void Update () {
		if(boss==null){
			ani.Play(aniname[1]);
			col.enabled = true;
            PreviewLabs.PlayerPrefs.SetInt("FLAG"+Application.loadedLevelName+gameObject.name,1);
			Destroy(this);
		}
	}

	void OnTriggerEnter2D(Collider2D c){
		if(c.tag =="Player" && search==false){
			col.enabled=false;
			ani.Play(aniname[0]);
			search=true;
		}
	}
}
