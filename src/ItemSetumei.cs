/*
 * Drives the item detail panel. Click(num) shows the item's name and description and records what
 * using it does, along with any amount, in siyoukouka and i. UseItem applies that effect later, so
 * Click must come first. Most items report their use back to itemlist with UsedItem. The warp item
 * sends UsedItem2 instead, fades out, and loads the saved scene one second later.
 */
using UnityEngine;
using UnityEngine.UI;
public class ItemSetumei : MonoBehaviour {

	public Text Itemnametext;
	public Text kouka;


	public AudioSource audi;
	public AudioClip kaifukuSE;
	public AudioClip WarpSE;
	public AudioClip NotSE;

	public string[] Itemname;
	public string[] koukatext;
	public int number;
	int i;
	string siyoukouka;
	public GameObject player;
	public GameObject itemlist;
	public GameObject HPkaihukuText;
	public GameObject MPkaihukuText;
	Text itext;
	public GameObject fadeout;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// The num value indexes Itemname and koukatext directly, so both arrays need more than num
	/// entries.
	/// </summary>
	public void Click(int num){
		number = num;
		Itemnametext.text = Itemname[num];
		kouka.text = koukatext[num];
		// A num not covered by any case leaves siyoukouka from the previous click, so UseItem
		// would repeat that effect.
		switch(num){
		case 1:
			// The integer Random.Range excludes its upper bound, so this restores 15 to 20.
			i = Random.Range(15,21);
			siyoukouka = "HP";
			break;
		case 2:
			// Restores 30 to 35.
			i = Random.Range(30,36);
			siyoukouka = "HP";
			break;
		case 3:
			siyoukouka = "DOKUKESI";
			break;
		case 4:
			i = Random.Range(15,21);
			siyoukouka = "MP";
			break;
		case 5:
			// Sets the amount to the full MaxMP.
			i = PlayerStatus.MaxMP;
			siyoukouka = "MP";
			break;
		case 6:
			siyoukouka = "WARP";
			break;
		case 7:
			siyoukouka = "HPMPZENKAIHUKU";
			break;
		case 8:
			siyoukouka = "ALLCURE";
			break;
		case 9:
			siyoukouka = "NOTUSED";
			break;
		case 10:
			siyoukouka = "NOTUSED";
			break;
		case 11:
			siyoukouka = "NOTUSED";
			break;
		case 12:
			siyoukouka = "NOTUSED";
			break;
		}
	}
	public void UseItem(){
		if(siyoukouka == "HP"){
			audi.PlayOneShot(kaifukuSE);
			PlayerStatus.HP += i;
			// A popup appears 0.1 units above the player showing the amount restored.
			GameObject g = Instantiate(HPkaihukuText,player.transform.position +new Vector3(0,0.1f,0),player.transform.rotation) as GameObject;
			itext= g.GetComponentInChildren<Text>();
			itext.text = "" + i;
			itemlist.SendMessage("UsedItem",number,SendMessageOptions.DontRequireReceiver);
		}
		if(siyoukouka == "MP"){
			audi.PlayOneShot(kaifukuSE);
			PlayerStatus.MP += i;
			GameObject g = Instantiate(MPkaihukuText,player.transform.position +new Vector3(0,0.1f,0),player.transform.rotation) as GameObject;
			itext= g.GetComponentInChildren<Text>();
			itext.text = "" + i;
			itemlist.SendMessage("UsedItem",number,SendMessageOptions.DontRequireReceiver);
		}
		if(siyoukouka == "HPMPZENKAIHUKU"){
			audi.PlayOneShot(kaifukuSE);
			PlayerStatus.HP += PlayerStatus.MaxHP;
			PlayerStatus.MP += PlayerStatus.MaxMP;
			GameObject g = Instantiate(MPkaihukuText,player.transform.position +new Vector3(0,0.1f,0),player.transform.rotation) as GameObject;
			itext= g.GetComponentInChildren<Text>();
			itext.text = "" + PlayerStatus.MaxMP;
			// The HP popup sits at 0.2, above the MP popup at 0.1, so the two do not overlap.
			g = Instantiate(HPkaihukuText,player.transform.position +new Vector3(0,0.2f,0),player.transform.rotation) as GameObject;
			itext= g.GetComponentInChildren<Text>();
			itext.text = "" + PlayerStatus.MaxHP;
			itemlist.SendMessage("UsedItem",number,SendMessageOptions.DontRequireReceiver);
		}
		if(siyoukouka == "WARP"){
			itemlist.SendMessage("UsedItem2",number,SendMessageOptions.DontRequireReceiver);
			// Invoke runs on scaled time, so timeScale must be 1 for A to fire after 1 second if
			// the menu had paused the game.
			Time.timeScale = 1;
			audi.PlayOneShot(WarpSE);
			PlayerStatus.Scenechange = true;
			// Goes to the position SAVE stored, or -39, 0 when none is stored.
			PlayerStatus.PosiX = PreviewLabs.PlayerPrefs.GetFloat("POSIX",-39);
			PlayerStatus.PosiY = PreviewLabs.PlayerPrefs.GetFloat("POSIY",0);
			fadeout.SetActive(true);
			Invoke("A",1);
		}
		if(siyoukouka == "DOKUKESI"){
			audi.PlayOneShot(kaifukuSE);
			PlayerStatus.Doku = false;
			itemlist.SendMessage("UsedItem",number,SendMessageOptions.DontRequireReceiver);
		}
		if(siyoukouka == "ALLCURE"){
			audi.PlayOneShot(kaifukuSE);
			PlayerStatus.Doku = false;
			Player.Slow = false;
			Player.Conran = false;
			Sword_Shield_Magic.Mahoton = false;
			itemlist.SendMessage("UsedItem",number,SendMessageOptions.DontRequireReceiver);
		}
		// Items with no use only play a sound; their count does not change.
		if(siyoukouka == "NOTUSED"){
			audi.PlayOneShot(NotSE);
		}
	}
	void A(){
		// Loads the scene name saved earlier, or "main" when none is saved.
		Application.LoadLevel(PreviewLabs.PlayerPrefs.GetString("SceneName","main"));
	}
}
