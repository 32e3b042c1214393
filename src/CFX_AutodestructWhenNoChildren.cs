using UnityEngine;

/// <summary>
/// Destroys this object on the first frame it has no children.
/// </summary>
public class CFX_AutodestructWhenNoChildren : MonoBehaviour
{

    // Update is called once per frame
    void Update()
    {
        //Destroys the object if there are no more children
        if (transform.childCount == 0)
            Destroy(this.gameObject);
    }
}
