/*
 * Scrolls the renderer material's main texture offset each frame, moving xSpeed and ySpeed units
 * per second.
 */
using UnityEngine;

public class MaterialOffset : MonoBehaviour
{

    public float xSpeed, ySpeed;
    public Renderer renderer;
    
	void Start ()
    {
	
	}
	
	void Update ()
    {
        var offset = renderer.material.mainTextureOffset;
        renderer.material.mainTextureOffset = new Vector2(offset.x + xSpeed * Time.deltaTime, offset.y + ySpeed * Time.deltaTime);
	}
}
