/*
 * Group marker that removes itself once the first two enemy entries are both gone. It saves a
 * per-scene flag so that on later loads it is destroyed in Awake.
 */
using UnityEngine;

public class enemys : MonoBehaviour {
	public GameObject[] enemy;

	void Awake(){
		if(PreviewLabs.PlayerPrefs.HasKey("FLAG"+Application.loadedLevelName+gameObject.name)){
			Destroy(gameObject);
		}
	}

	void Update(){
		if(enemy[0] == null && enemy[1]==null){
			PreviewLabs.PlayerPrefs.SetInt("FLAG"+Application.loadedLevelName+gameObject.name,1);
			Destroy(gameObject);
		}
	}

}
