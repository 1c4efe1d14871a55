/*
 * Each frame, shows or hides each magic panel according to whether the Itemlist counts at least
 * one of that magic.
 */
using UnityEngine;

public class Magicwindow : MonoBehaviour
{
    public Itemlist script;
    public GameObject[] magicpanels;

    void Update ()
    {
        // Starts at index 1, so magicpanels[0] is never toggled here.
        for (int i = 1; i < script.Magics.Length; i++)
        {
            if (script.Magics[i] >= 1)
            {
                magicpanels[i].SetActive(true);
            }
            else {
                magicpanels[i].SetActive(false);
            }
        }
    }
}
