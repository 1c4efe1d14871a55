/*
 * Shows the name, description, MP cost and damage of the magic picked by index, and stores that
 * index as the equipped magic in PlayerStatus.
 */
using UnityEngine;
using UnityEngine.UI;

public class MagicSetumei : MonoBehaviour
{
    public Text magicnametext;
    public Text kougekiryoku;
    public  string[] magicname;
    public  string[] setumei;
    public  int[] shouhiMP;
    public  int[] damage;
    public int number;

    void Start ()
    {

    }

    void Update ()
    {

    }
    /// <summary>
    /// num indexes all four parallel arrays, so each must be at least num+1 long.
    /// </summary>
    public void Click(int num)
    {
        number = num;
        magicnametext.text = magicname[num];
        kougekiryoku.text = setumei[num] + "\n消費MP" + shouhiMP[num] + "/威力" + damage[num];
    }
    public void Soubi()
    {
        PlayerStatus.SoubiMagic = number;
        Debug.Log(PlayerStatus.kougekiryoku);
    }
}
