using UnityEngine;

/// <summary>
/// Pulls the player toward this object at speed units per second.
/// </summary>
public class gravity : MonoBehaviour {
	public Transform Player;
	private Vector3 dis;
	public float speed;

	// Use this for initialization
	void Start () {
		// Needs an object named PLAYER at start.
		Player = GameObject.Find("PLAYER").GetComponent<Transform>();
	}
	
	// Update is called once per frame
	void Update () {

		if(Player != null){
			dis = transform.position - Player.position;
			Player.position += Vector3.Normalize(dis) * speed * Time.deltaTime;
		}
	}
}
