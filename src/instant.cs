using UnityEngine;

/// <summary>
/// Spawns effect every time seconds, or just once and then destroys itself if loop is off.
/// </summary>
public class instant : MonoBehaviour {
	private float timer;
	public float time;
	public GameObject effect;
	public bool loop;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		if(timer>=time){
			Instantiate(effect,transform.position,transform.rotation);
			// Resetting to zero drops the leftover frame time.
			timer=0;
			if(!loop){
			Destroy(gameObject);
			}
		}
	}
}
