using UnityEngine;

public class ya_Destroy : MonoBehaviour {
	public Rigidbody2D rigid;
	public float time;

	// Use this for initialization
	void Start () {
		// A single upward push, then spins 20 degrees per frame until time seconds pass.
		rigid.AddForce(Vector2.up*10);
		Invoke("D",time);
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate (0f, 0f, -20f);
	}
	void D(){
		Destroy(gameObject);
	}
	
}
