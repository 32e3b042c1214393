using UnityEngine;

public class CFX_AutoRotate : MonoBehaviour
{
    /// <summary>
    /// Rotate speed and direction.
    /// </summary>
    public Vector3 rotation;
    /// <summary>
    /// Can be used for local rotaion.
    /// </summary>
    public Space space = Space.Self;//Default = local space

    /// <summary>
    /// Updates the rotation every frame
    /// </summary>
    void Update()
    {
        // Multiplying by deltaTime makes rotation a per-second rate, independent of frame rate.
        transform.Rotate(rotation * Time.deltaTime, space);
    }
}
