/*
 * Runs the game-over sequence on timers. After 2 seconds, B starts the music and Update begins
 * raising the alpha of the band and the text. After 5 seconds, A shows FadePanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOver : MonoBehaviour {
	public Image fadeobi;
	public Text fadetext;
	public GameObject FadePanel;
    Color c;
	Color c2;
	bool on; 
	public AudioSource audi;
	// Use this for initialization
	void Start () {
		c = fadeobi.color;
		c2 = fadetext.color;
		Invoke("B",2f);
		Invoke("A",5f);
	}

	// Update is called once per frame
	void Update () {
		if(on == true){
			fadeobi.color = c;
			fadetext.color = c2;
			// The alpha rises by 1 per second, so an alpha that starts at 0 reaches full in about
			// one second.
			c.a += 1*Time.deltaTime;
			c2.a += 1*Time.deltaTime;
		}
	}
	void A(){
		FadePanel.SetActive(true);
	}
	void B(){
		on = true;
		audi.Play ();
	}
}
