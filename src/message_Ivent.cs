/*
 * Message event. ACTION pauses time, untags the object, shows the canvas and shows the current
 * message each frame. Each Click advances one message; after the last one it hides the canvas,
 * restores time and the Action tag, and rewinds to the start.
 */
using UnityEngine;
using UnityEngine.UI;

public class message_Ivent : MonoBehaviour {
	public GameObject MessageCanvas;
	public string[] message;
	public Text messagetext;
	int i;
	public AudioSource audi;
	public AudioClip SE;
	bool On;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(On==true){
			messagetext.text = message[i];
		}
	}

	void ACTION () {

		Time.timeScale=0;
		gameObject.tag = "Untagged";
		audi.PlayOneShot(SE);
		MessageCanvas.SetActive(true);
		MessageCanvas.SendMessage("a",gameObject,SendMessageOptions.DontRequireReceiver);
		On=true;
	}

	public void Click(){
		i++;
		audi.PlayOneShot(SE);
		// i is advanced before the check, so Update only sees indices below Length: with 3
		// messages, the third Click makes i 3 and resets it to 0.
		if(i==message.Length){
			MessageCanvas.SetActive(false);
			Time.timeScale=1;
			gameObject.tag = "Action";
			i=0;
			On=false;
		}
	}
}
