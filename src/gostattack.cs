using UnityEngine;

/// <summary>
/// Flies toward the player every frame.
/// </summary>
public class gostattack : MonoBehaviour {
	private float timer;
	public float speed=1f;
	private GameObject player;
	private Vector3 dis;
	
	// Use this for initialization
	void Start () {
		player = GameObject.Find("PLAYER");
	}
	
	// Update is called once per frame
	void Update () {	
		timer += Time.deltaTime;

		// Without a player it keeps its last direction; a zero dis normalizes to zero, so it stays
		// still.
		if(player == null){

		}else{
			dis = player.transform.position - transform.position;
		}
		transform.position += Vector3.Normalize(dis) * speed*Time.deltaTime;
	}
}
