/*
 * Rolls a rock along the vector (x, y) times speed per second, spinning it as it goes. Touching
 * any trigger destroys it and leaves an effect. Damage goes only to the Player or an Enemy.
 */
using UnityEngine;

public class GorogoroIwa : MonoBehaviour {
	public float x;
	public float y;

	public int Damage;
	public GameObject effect;
	public float speed = 1;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// This turns 2 degrees per frame, not per second, so the spin rate follows the frame rate.
		transform.Rotate(0,0,2);
		transform.position += new Vector3(x,y,0) * speed * Time.deltaTime;
	}

	void OnTriggerEnter2D(Collider2D col){
		if(col.tag == "Player" || col.tag == "Enemy"){
		col.SendMessage("DAMAGE",Damage,SendMessageOptions.DontRequireReceiver);
		}
		// This runs for every contact, tagged or not, so walls also stop and destroy the rock.
		Instantiate(effect,transform.position,transform.rotation);
		Destroy(gameObject);
		}
}
