using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "meaage" object. FLAGDoor and Itemlist send it the text to show through MiddleMessage.
/// </summary>
public class MiddleMessageText : MonoBehaviour {
	public Text messagetext;

	void MiddleMessage(string message){
		messagetext.text = message;
	}
}
