/*
 * Destroys its game object on any of three damage messages, or on collision with an Enemy-tagged
 * object, and leaves an effect behind; the damage amount is ignored.
 */
using UnityEngine;

public class DestroyObject : MonoBehaviour {

	public GameObject DestroyEffect1;
	public GameObject DestroyEffect2;

	// Use this for initialization
	void Awake () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	void DAMAGE(int damage)
	{
		// The integer overload of Range excludes the maximum, giving 1 to 6, so DestroyEffect2
		// appears one time in six.
		int rand=Random.Range(1,7);
		
		if(rand==3)
		{
			Instantiate(DestroyEffect2,transform.position,transform.rotation);
		}else{
			Instantiate(DestroyEffect1,transform.position,transform.rotation);}
		Destroy(this.gameObject);
	}

	void DAMAGE_KIZETU(int damage)
	{
		int rand=Random.Range(1,7);
		
		if(rand==3)
		{
			Instantiate(DestroyEffect2,transform.position,transform.rotation);
		}else{
			Instantiate(DestroyEffect1,transform.position,transform.rotation);}
		Destroy(this.gameObject);
	}

	void M_DAMAGE(int damage)
	{
		int rand=Random.Range(1,7);
		
		if(rand==3)
		{
			Instantiate(DestroyEffect2,transform.position,transform.rotation);
		}else{
			Instantiate(DestroyEffect1,transform.position,transform.rotation);}
		Destroy(this.gameObject);
	}

	void OnCollisionEnter2D(Collision2D col)
	{
		// Enemy contact always spawns DestroyEffect1, with no random choice.
		if (col.gameObject.tag == "Enemy") {
			Instantiate (DestroyEffect1,transform.position,transform.rotation);
			Destroy(this.gameObject);
		}

	}

}
