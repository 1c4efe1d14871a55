using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Raises the panel alpha by 1 per second with no end. Starting from 0, it reaches full alpha after
/// one second.
/// </summary>
public class FadeOut : MonoBehaviour {

	public Image fadepanel;
	Color c;
	// Use this for initialization
	void Start () {
		c = fadepanel.color;
	}
	
	// Update is called once per frame
	void Update () {
		fadepanel.color = c;
		c.a += 1.0f * Time.deltaTime;
	}
}
