using UnityEngine;

/// <summary>
/// Counts contact time while script.Player is set. After 5 seconds the sprite fades at 0.2 alpha
/// per second and is removed at 0.2, taking 4 seconds from full alpha.
/// </summary>
public class METAL_ENEMY : MonoBehaviour {

	public float timer;
	public SpriteRenderer sp;
	Color c;
	public Enemy script;
	// Use this for initialization
	void Start () {
	
		c = sp.color;
	}
	void OnCollisionStay2D(Collision2D col){
		
		// timer is never reset, so contact time adds up across separate collisions.
		if(script.Player != null){
				timer += Time.deltaTime;
		}
	}
	
	// Update is called once per frame
	void Update () {
		sp.color = c;
		if(timer >= 5){
			c.a -= 0.2f * Time.deltaTime;
		}
		if(c.a <= 0.2f){
			Destroy(gameObject);
		}
	}
}
