using UnityEngine;

public class DAIZAFLAG : MonoBehaviour {

	public GameObject obj1;
	public GameObject obj2;
	public GameObject FLAG;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// FLAG is removed as soon as obj1 and obj2 are both active.
		if (obj1.activeSelf && obj2.activeSelf) {
			Destroy (FLAG);
		}
	}
}
