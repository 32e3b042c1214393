using UnityEngine;

public class ObjectFixedAngle : MonoBehaviour
{
    Quaternion rotation;
    
	// Use this for initialization
	void Start ()
    {
        rotation = transform.rotation;
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Restores the start rotation every frame, cancelling any rotation inherited from parents.
        transform.rotation = rotation;
	}
}
