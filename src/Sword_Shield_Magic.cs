using UnityEngine;

public class Sword_Shield_Magic : MonoBehaviour
{
    /// <summary>
    /// The player's magic is sealed while set.
    /// </summary>
    public static bool Mahoton;
}
