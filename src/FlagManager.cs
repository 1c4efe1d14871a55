using UnityEngine;

/// <summary>
/// Both methods are empty, so this component does nothing at run time.
/// </summary>
public class FlagManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
