/*
 * Opening screen that fades its text in, starting after time seconds. When change is set, two
 * seconds later it shows the fade-out object. Two seconds after that it shows the loading object
 * and loads the main scene asynchronously, with the slider showing progress.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class opning : MonoBehaviour {
	private Color c;
	public float time;
	private bool on;
	public Text te;
	public bool change;
	public GameObject fadeout;
	public GameObject load;
	public AsyncOperation async;
	public float loadtime;
	public Slider bar;

	// Use this for initialization
	void Start () {
		c =  te.color;
		Invoke("a",time);
	}

	void Update () {
		if(change==true){
			bar.value = loadtime;
		}
		te.color= c;
		if(on==true){
			c.a +=Time.deltaTime;	
		}
	}

	void a (){
		on =true;
		if(change==true){
			Invoke("b",2f);
		}
	}

	void b (){
		fadeout.SetActive(true);
		Invoke("b2",2f);
	}

	void b2() {
		load.SetActive(true);
		StartCoroutine("d");
	}

	IEnumerator d(){
		async= Application.LoadLevelAsync("main");
		// Activation is held back, so loading pauses at 0.9 progress; the loop then allows
		// activation, which lets isDone become true.
		async.allowSceneActivation = false;
		while(!async.isDone){
			// Progress is scaled for the slider, so 0.45 becomes 45.
			loadtime = async.progress*100;
			yield return new WaitForSeconds(0);
			if(async.progress>=0.9f){
				async.allowSceneActivation = true;
			}
		}
	}
}
