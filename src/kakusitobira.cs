/*
 * Hidden door opened by a switch sequence. Pressing switches 3, 1, 2, 1, 3, 2 in that order steps
 * t from 0 to 5, and the last press calls B. B plays the door animation and sound and saves a
 * per-scene flag, so the door is destroyed on later loads.
 */
using UnityEngine;

public class kakusitobira : MonoBehaviour {
	public Swich[] script;
	public int i;
	public int t;
	private int n;
	private bool Stop;
	public Animation ani;
	public AudioSource audi;
	private bool Stop2;

	void Awake(){
		if(PreviewLabs.PlayerPrefs.HasKey("FLAG"+Application.loadedLevelName+gameObject.name)){
			Destroy(gameObject);
		}
	}


	void Update () {
		// Stop2 locks input until a runs 0.2 s later. Each check sees the lock set by the one
		// before it, so only the first lit switch in a frame is handled.
		if(script[0].on == true && Stop2==false){
			i=1;
			n=0;
			Stop2=true;
			Invoke("a",0.2f);
		}
		if(script[1].on == true && Stop2==false){
			i=2;
			n=1;
			Stop2=true;
			Invoke("a",0.2f);
		}
		if(script[2].on == true && Stop2==false){
			i=3;
			n=2;
			Stop2=true;
			Invoke("a",0.2f);
		}
	}

	void a(){
		if(Stop==false){
		switch(i){
			case 1:
				if(t==1){
					t=2;
				}else if(t==3){
					t=4;
				}else{
					t=0;
				}
				break;
			case 2:
				if(t==2){
					t=3;
				}else if(t==5){
					B();
				}else{
					t=0;
				}
				break;
			case 3:
				if(t==0){
					t=1;
				}else if(t==4){
					t=5;
				}else{
					// A misplaced press of switch 3 counts as the first step of a new attempt, so
					// t becomes 1 rather than 0.
					t=1;
				}
				break;
			}
		}
		// The pressed switch is reset and the lock released even after the door opens, when Stop
		// skips the sequence logic.
		script[n].on=false;
		Stop2=false;
	}

	void B(){
		ani.Play();
		audi.Play();
		PreviewLabs.PlayerPrefs.SetInt("FLAG"+Application.loadedLevelName+gameObject.name,1);
		Stop = true;
	}
}
