using UnityEngine;
using UnityEngine.UI;
public class Gold : MonoBehaviour {

	public Text GoldText;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Rewritten every frame because GOLD is static and can change from any Itemlist call.
		GoldText.text = Itemlist.GOLD + "G";
	}
}
