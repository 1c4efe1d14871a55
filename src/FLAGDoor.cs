/*
 * When obj is destroyed, OPEN plays OKSE, triggers Open, disables the collider, saves a per-scene
 * key and removes this component; Start finds that key on later loads and goes straight to Opened.
 */
using UnityEngine;

public class FLAGDoor : MonoBehaviour {

	GameObject MessageText;
	public Collider2D col;
	public Animator ani;
	public AudioSource audi;
	public AudioClip OKSE;
	public AudioClip NGSE;
	public SpriteRenderer thissp;
	public GameObject obj;

	public Fanfare script;



	// Use this for initialization
	void Start () {

		if (PreviewLabs.PlayerPrefs.HasKey("FLAG"+Application.loadedLevelName+this.gameObject.name))
		{
			this.gameObject.tag = "Untagged";
			col.enabled = false;
			ani.SetTrigger ("Opened");
			Destroy (this);
		}




	}
	
	// Update is called once per frame
	void Update () {


		if(MessageText==null)
		{
			// This is searched each frame until the object named meaage exists; ACTION needs it to
			// be non-null.
			MessageText=GameObject.Find ("meaage");
		}


		if (obj == null) {
			OPEN ();
		}
	}

	void ACTION()
	{
		MessageText.SendMessage ("MiddleMessage","かたく閉ざされている",SendMessageOptions.DontRequireReceiver);


		this.gameObject.tag = "Untagged";
		audi.PlayOneShot (NGSE);

			// a sets the Action tag back after 0.2 seconds.
			Invoke ("a", 0.2f);

	}

	void OPEN ()
	{


		audi.PlayOneShot (OKSE);
		ani.SetTrigger ("Open");
		col.enabled = false;

			PreviewLabs.PlayerPrefs.SetInt("FLAG"+Application.loadedLevelName+this.gameObject.name,1);

		this.gameObject.tag = "Untagged";

		if (script != null) {
			script.AudiPlay();		}
		Destroy (this);
	}

	void a()
	{
		this.gameObject.tag = "Action";
	}
}
