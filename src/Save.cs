/*
 * While image p is enabled, time runs at 0.1 and t is shown. After 0.1 s of scaled time, about 1
 * real second, both are hidden and time returns to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class Save : MonoBehaviour
{
    public Image p;
    public Text t;
    float timer;
    
    void Start()
    {
    }
    void Update()
    {
        if (p.enabled)
        {
            Time.timeScale = 0.1f;
            t.enabled = true;
            timer += Time.deltaTime;
        }
       
        if(timer >= 0.1f)
        {
            t.enabled = false;
            p.enabled = false;
            timer = 0.0f;
            Time.timeScale = 1f;
        }
    }
}
