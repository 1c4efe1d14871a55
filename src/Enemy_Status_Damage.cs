using UnityEngine;

public class Enemy_Status_Damage : MonoBehaviour {

	bool Doku;
	float Dokutimer;
	int d;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if (Doku==true) {
			Dokutimer+=Time.deltaTime;
			
			// DOKUDAMAGE(2) runs every 2.5 s while Doku is set; after 15 ticks, about 37.5 s, Doku
			// clears.
			if(Dokutimer>=2.5f)
			{
				DOKUDAMAGE(2);
				d+=1;
				Dokutimer=0;
			}
			
			if(d==15)
			{
				Doku=false;
			}
		}
		// Resetting d while Doku is off lets the next run count a full 15 ticks.
		if (Doku == false) {
			d=0;		}
	}

	void DOKUDAMAGE(int damage)
	{
	}

}
