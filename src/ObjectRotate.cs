/*
 * Spins the transform about dir at speed degrees per second.
 */
using UnityEngine;

public class ObjectRotate : MonoBehaviour
{
    public Vector3 dir = Vector3.up;

    public float speed = 60f;

    void Start()
    {

    }

    void Update()
    {
        transform.Rotate(dir * Time.deltaTime * speed);
    }

}
