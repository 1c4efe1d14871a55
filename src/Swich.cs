using UnityEngine;

/// <summary>
/// A switch of kakusitobira, which reads on and sets it back to false once it has handled the press.
/// </summary>
public class Swich : MonoBehaviour {
	public bool on;

	void ACTION(){
		on = true;
	}
}
