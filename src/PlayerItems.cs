using UnityEngine;

public class PlayerItems : MonoBehaviour
{

    /// <summary>
    /// The constructor is empty. Unity creates MonoBehaviours itself, not through new.
    /// </summary>
    public PlayerItems()
    {

    }
}
