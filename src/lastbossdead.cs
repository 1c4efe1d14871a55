using UnityEngine;
using System.Collections;

public class lastbossdead : MonoBehaviour {
	public GameObject fadeout;
	
	/// <summary>
	/// Loads "end" 7 seconds in; the waits use scaled time, so a pause delays it.
	/// </summary>
	IEnumerator Start () {
		yield return new WaitForSeconds(4);
		yield return new WaitForSeconds(3);
		Application.LoadLevel("end");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
