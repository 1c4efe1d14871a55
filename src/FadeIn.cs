using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lowers the panel alpha by 0.5 per second and removes this object at 0.2. Starting from 1, that
/// takes 1.6 seconds.
/// </summary>
public class FadeIn : MonoBehaviour {
	public Image fadepanel;
	Color c;
	// Use this for initialization
	void Start () {
		c = fadepanel.color;
	}
	
	// Update is called once per frame
	void Update () {
		fadepanel.color = c;
		c.a -= 0.5f*Time.deltaTime;
		if(c.a <= 0.2f){
			Destroy(this.gameObject);
		}
	}
}
