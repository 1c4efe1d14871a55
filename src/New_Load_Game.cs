/*
 * Drives the title screen. It starts a new game or loads the saved one by filling PlayerStatus's
 * static fields, then fades both audio sources. After two seconds it loads the saved scene
 * asynchronously while a slider shows progress. PlayerPrefs here is the PreviewLabs version, and
 * the key "SceneName" marks whether a save exists.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using CnControls;
using UnityStandardAssets.CrossPlatformInput;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

public class New_Load_Game : MonoBehaviour
{
    public GameObject LoadButton;
    public GameObject fadeout;
    public GameObject load;
    public GameObject YESNO;
    bool off;
    public AudioSource audi1;
    public AudioSource audi2;
    public AsyncOperation async;
    public float loadtime;
    public Slider bar;
    public FadeIn fadescript;
    bool b;

    void Awake()
    {
        Application.targetFrameRate = 60;
    }
    void Start()
    {
        // The load button is shown only when a save has written SceneName.
        if (PlayerPrefs.HasKey("SceneName"))
        {
            LoadButton.SetActive(true);
        }
    }

    void Update()
    {
        bar.value = loadtime;

        if (!Application.isShowingSplashScreen && !b)
        {
            fadescript.enabled = true;
            b = true;
        }
        // At 0.4 per second, volume fades from 1 to 0 in 2.5 s, so about 0.2 remains when the 2 s
        // Invoke starts loading.
        if(off)
        {
            audi1.volume -= 0.4f * Time.deltaTime;
            audi2.volume -= 0.4f * Time.deltaTime;
        }
    }
    /// <summary>
    /// With s false and a save present, only the YESNO prompt opens; passing true skips it and
    /// overwrites the save. DeleteAll also removes SceneName, so a() falls back to the "opening"
    /// scene.
    /// </summary>
    public void NewGame(bool s)
    {
        if (PlayerPrefs.HasKey("SceneName")&&!s)
        {
            YESNO.SetActive(true);
        }
        else {
            off = true;
            fadeout.SetActive(true);
            PlayerPrefs.DeleteAll();
            PlayerStatus.Level = 1;
            PlayerStatus.MaxHP = 20;
            PlayerStatus.MaxMP = 20;
            PlayerStatus.HP = 20;
            PlayerStatus.MP = 20;
            PlayerStatus.Exp = 0;
            PlayerStatus.Power = 3;
            PlayerStatus.SoubiWeapon = 1;
            PlayerStatus.SoubiMagic = 0;
            PlayerPrefs.SetInt("WEAPONS1",1);
            PlayerStatus.PosiX = -39f;
            PlayerStatus.PosiY = 0f;
            PlayerPrefs.Flush();
            Invoke("N",2.0f);
        }
     }
    public void N()
    {
        load.SetActive(true);
        StartCoroutine("a");
    }
    /// <summary>
    /// These defaults match NewGame's values, so a missing key gives the same state as a fresh
    /// start.
    /// </summary>
    public void LoadGame()
    {
        fadeout.SetActive(true);
        PlayerStatus.Level = PlayerPrefs.GetInt("LEVEL",1);
        PlayerStatus.MaxHP = PlayerPrefs.GetInt("MaxHP",20);
        PlayerStatus.MaxMP = PlayerPrefs.GetInt("MaxMP",20);
        PlayerStatus.HP = PlayerPrefs.GetInt("HP", 20);
        PlayerStatus.MP = PlayerPrefs.GetInt("MP", 20);
        PlayerStatus.Exp = PlayerPrefs.GetInt("EXP", 0);
        PlayerStatus.Power = PlayerPrefs.GetInt("Power",3);
        PlayerStatus.SoubiWeapon = PlayerPrefs.GetInt("Weapon", 1);
        PlayerStatus.SoubiMagic = PlayerPrefs.GetInt("Magic", 0);
        PlayerStatus.PosiX = PlayerPrefs.GetFloat("POSIX",-39f);
        PlayerStatus.PosiY = PlayerPrefs.GetFloat("POSIY", 0f);
        off = true;
        Invoke("L", 2.0f);
    }
    void L()
    {
        load.SetActive(true);
        StartCoroutine("a");
    }
    IEnumerator a()
    {
        async = Application.LoadLevelAsync(PlayerPrefs.GetString("SceneName", "opening"));
        // Holding activation makes progress stop at 0.9, so the bar reads 90 before activation is
        // allowed and the scene switches.
        async.allowSceneActivation = false;
        while (!async.isDone)
        {
            loadtime = async.progress * 100f;
            yield return new WaitForSeconds(0.0f);
            if (async.progress >= 0.9f)
            {
                async.allowSceneActivation = true;
            }
        }
    }
}
