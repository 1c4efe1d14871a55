using UnityEngine;

public class spriteSyutugen : MonoBehaviour {
	public SpriteRenderer thissprite;
	private Color c;
	public float maxcolor;

	// Use this for initialization
	void Start () {
		c = thissprite.color;
	}
	
	// Update is called once per frame
	void Update () {
		thissprite.color = c;
		c.a += 0.5f*Time.deltaTime;
		// A min of c.a only caps alpha at maxcolor; it rises 0.5 per second.
		c.a = Mathf.Clamp(c.a,c.a,maxcolor);
	}
}
