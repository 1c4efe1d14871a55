/*
 * Beam attack from this object toward target. Each frame it casts a 2D ray against the mask, and
 * the first collider hit ends the beam. A Player gets DAMAGE and Handou, and a Shield gets Guard
 * and Handou. The end effect then spawns at the target and the object removes itself. If nothing
 * is hit, Des does the same cleanup after time seconds.
 */
using UnityEngine;

public class enemymagic_bimu : MonoBehaviour {
	public GameObject target;
	public int damage;
	public float time ;
	public GameObject Destroyeffect;
	private Vector3 posi;
	private Vector3 a;
	public LayerMask mask;
	public float x;
	private bool stop;

	// Use this for initialization
	void Start () {
		Invoke("Des",time);	
	}

	void Des(){
		// stop keeps Des from spawning a second effect after a raycast hit has already handled
		// cleanup.
		if(stop==false){
		Instantiate(Destroyeffect,target.transform.position,transform.rotation);
		Destroy(gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
		a = transform.position-target.transform.position;
		// The range is the larger axis component, not the true distance: for an offset of (3,4), x
		// is 4 while the target is 5 away.
		if(Mathf.Abs(a.x)>=Mathf.Abs(a.y)){
			x=a.x;
		}else{
			x=a.y;
		}
		// a points from the target to this object, so -a aims at the target.
		Ray ray = new Ray(transform.position,-a);

		// シーンビューにRayを表示（デバック時のみ）
		Debug.DrawRay((Vector2)ray.origin, (Vector2)ray.direction, Color.red, 3f);

		var hit = Physics2D.Raycast(ray.origin,ray.direction,Mathf.Abs(x),mask.value);
		if(stop==false ){
			if (hit.collider) {
				if(hit.collider.tag == "Player"){
					hit.collider.SendMessage("DAMAGE",damage,SendMessageOptions.DontRequireReceiver);
					hit.collider.SendMessage("Handou",gameObject,SendMessageOptions.DontRequireReceiver);
				}else if(hit.collider.tag == "Shield"){
					hit.collider.SendMessageUpwards("Guard",gameObject,SendMessageOptions.DontRequireReceiver);
					hit.collider.SendMessage("Handou",gameObject,SendMessageOptions.DontRequireReceiver);
				}
				// Any masked collider ends the beam, not only Player or Shield; only those two
				// receive messages.
				stop=true;
				Instantiate(Destroyeffect,target.transform.position,transform.rotation);
				Destroy(gameObject);
				}
		}
	}
}
