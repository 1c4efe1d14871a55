/*
 * ACTION stores the facing letter and spawn position in static fields, starts the fade and audio,
 * zeroes both input axes and removes the sprite, then loads SceneName one second later through a.
 */
using UnityEngine;

public class DoorSceneChange : MonoBehaviour
{

	public GameObject FADEOUT;
	public SpriteRenderer sp;
	public string SceneName;
	public AudioSource audi;
	public Vector3 posi;

	public bool R;
	public bool L;
	public bool U;
	public bool D;

	private string RO;

	void Start ()
	{
		// Later checks win, so with several flags set D takes priority; with none set, RO stays
		// null.
		if (R == true)	{	RO = "R";	}
		if (L == true)	{	RO = "L";	}
		if (U == true)	{	RO = "U";	}
		if (D == true)	{	RO = "D";	}
	}

	void Update ()
	{
	

	}

	void ACTION ()
	{
		Player.Rote = RO;
		FADEOUT.SetActive (true);
		audi.Play ();
		PlayerStatus.Scenechange = true;
		Player.SceneChangeStop = true;
		PlayerStatus.PosiX = posi.x;
		PlayerStatus.PosiY = posi.y;
        UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.SetAxisZero("Horizontal");
        UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.SetAxisZero("Vertical");
		Destroy (sp);	
		Invoke ("a",1f);
	}

	void a ()
	{
		Application.LoadLevel(SceneName);
		
	}

}
