using UnityEngine;

/// <summary>
/// Once started, fire runs for stoptime seconds, then stays off for playtime seconds, repeating.
/// </summary>
public class fireTrap : MonoBehaviour {
	public ParticleSystem effect;
	public bool on;
	public BoxCollider2D col;
	public float playtime=2;
	public float stoptime=2;
	public int Damage;
	private bool on2;
	public float Starttime;
	private float timer;
	public AudioSource audi;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// on is a one-shot start request; clearing it stops play being called every frame, and a
		// cycle already running (play or stop pending) keeps its own timing.
		if(on==true){
			if(!IsInvoking()){
				play ();
			}
			on=false;
		}
		if(on2==true){
			timer += Time.deltaTime;
			// While burning, the collider is on for one frame every 0.2 s, so OnTriggerEnter2D
			// damages again at that rate.
			if(timer>=0.2f){
				col.enabled=true;
				timer=0;
			}else{
				col.enabled=false;
			}
		}else{
			col.enabled=false;
		}
	}

	void play (){
		effect.Play();
		audi.Play();
		timer = Starttime;
		on2 =true;
		// play and stop reschedule each other, so the cycle never ends once begun.
		Invoke("stop",stoptime);
	}

	void stop (){
		audi.Stop();
		effect.Stop();
		on2 =false;
		Invoke("play",playtime);
	}

	void OnTriggerEnter2D(Collider2D col){
		if(col.tag == "Player"){
			col.SendMessage("DAMAGE",Damage,SendMessageOptions.DontRequireReceiver);
		}
		if(col.tag == "Enemy"){
			col.SendMessage("DAMAGE",Damage,SendMessageOptions.DontRequireReceiver);
		}
	}
}
