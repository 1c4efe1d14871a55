/*
 * Drifts in a direction picked randomly at Start, each axis from -1 to 1.1, scaled by speed.
 */
using UnityEngine;

public class RandamTobiDougu : MonoBehaviour
{
    public float x, y;
    public float speed = 1.0f;

    void Start()
    {
        x = Random.Range(-1.0f, 1.1f);
        y = Random.Range(-1.0f, 1.1f);
    }
    void Update()
    {
        transform.position += new Vector3(x, y, 0) * speed * Time.deltaTime;
    }
}
