/*
 * Keeps counts of items, weapons and magics, plus a shared gold total, and saves each change
 * through PreviewLabs.PlayerPrefs. Keys are a prefix plus the index, such as "ITEMS3", or "GOLDS"
 * for gold. Start loads the saved counts. Each Get method adds one, plays GETSE, sends a
 * "MiddleMessage" pickup line to MessageText, and saves the new count.
 */
using UnityEngine;

public class Itemlist : MonoBehaviour {

	public int[] Items;
	public int[] Weapons;
	public int[] Magics;
	public string[] itemname;
	public string[] weaponname;
	public string[] Magicname;
	public AudioSource audi;
	public AudioClip GETSE;
	public GameObject MessageText;
	/// <summary>
	/// Static, so other scripts such as the gold display read it without holding a reference.
	/// </summary>
	public static int GOLD;
	public Collider2D PlayerCol;
	// Use this for initialization
	void Start () {
		// The loops start at 1, so slot 0 is never loaded and keeps its value from the Inspector.
		for(int i = 1; i < Items.Length; i++){
			Items[i] = PreviewLabs.PlayerPrefs.GetInt("ITEMS" + i,0);
		}
		for(int i = 1; i < Weapons.Length; i++){
			Weapons[i] = PreviewLabs.PlayerPrefs.GetInt("WEAPONS" + i,0);
		}
		for(int i = 1; i < Magics.Length; i++){
			Magics[i] = PreviewLabs.PlayerPrefs.GetInt("MAGICS" + i,0);
		}
		GOLD = PreviewLabs.PlayerPrefs.GetInt("GOLDS",0);
	}
	
	public void GetItem(int i){
		// Example: GetItem(2) with Items[2] at 1 makes it 2 and saves ITEMS2 as 2.
		Items[i]++;
		audi.PlayOneShot(GETSE);
		MessageText.SendMessage("MiddleMessage",itemname[i] + "を手に入れた" ,SendMessageOptions.DontRequireReceiver);
		PreviewLabs.PlayerPrefs.SetInt("ITEMS" + i,Items[i]);
	}
	public void GetWeapon(int i){
		Weapons[i]++;
		audi.PlayOneShot(GETSE);
		MessageText.SendMessage("MiddleMessage",weaponname[i] + "を手に入れた" ,SendMessageOptions.DontRequireReceiver);
		PreviewLabs.PlayerPrefs.SetInt("WEAPONS" + i,Weapons[i]);
	}
	public void GetMagic(int i){
		Magics[i]++;
		audi.PlayOneShot(GETSE);
		MessageText.SendMessage("MiddleMessage",Magicname[i] + "を手に入れた" ,SendMessageOptions.DontRequireReceiver);
		PreviewLabs.PlayerPrefs.SetInt("MAGICS" + i,Magics[i]);
	}
	public void GetGold(int i){
		GOLD += i;
		audi.PlayOneShot(GETSE);
		MessageText.SendMessage("MiddleMessage",i + "G" + "手に入れた" ,SendMessageOptions.DontRequireReceiver);
		PreviewLabs.PlayerPrefs.SetInt("GOLDS",GOLD);
	}
	public void UsedItem(int i){
		// This subtracts with no lower bound and saves the result right away.
		Items[i]--;
		PreviewLabs.PlayerPrefs.SetInt("ITEMS" + i,Items[i]);
	}
public void UsedItem2(int i){
		// Disables the player's collider before the count drops.
		PlayerCol.enabled = false;
		Items[i]--;
		PreviewLabs.PlayerPrefs.SetInt("ITEMS" + i,Items[i]);
	}
}
