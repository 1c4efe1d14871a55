using UnityEngine;

public class warp : MonoBehaviour {
	public SpriteRenderer enemysprite;
	public Sprite sp;
	public Color colo;
	bool on;

	// Use this for initialization
	void Start () {
		colo = enemysprite.color;
	}
	
	// Update is called once per frame
	void Update () {
		enemysprite.color = colo;
		if(enemysprite.sprite == sp){
			// Fades only while showing sp, at 0.8 alpha per second.
			colo.a -= 0.8f*Time.deltaTime;
		}	else{
		}
	}

	/// <summary>
	/// Called by a child warpPoint; moves here and resets alpha.
	/// </summary>
	void Warp(GameObject obj){
		transform.position = obj.transform.position;
		// At 0.8 per second, alpha 100 takes about 125 s to drop below 1.
		colo.a = 100;
		on = false;
	}


}
