using UnityEngine;

public class kaifuku : MonoBehaviour {
	private bool on;
	private int KaifukuRyou;
	public int kaihukutyoumin;
	public int kaihukutyoumax;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}

	void OnTriggerStay2D(Collider2D col){
		// on makes this a single-use heal; the object itself stays.
		if(col.tag == "Player" && on == false){
			on = true;
			// Integer Random.Range excludes the max, so +1 includes it; 5 and 10 give 5 to 10.
			KaifukuRyou = Random.Range(kaihukutyoumin,kaihukutyoumax+1);
			col.SendMessage("KAIFUKU",KaifukuRyou,SendMessageOptions.DontRequireReceiver);
		}
	}
}
