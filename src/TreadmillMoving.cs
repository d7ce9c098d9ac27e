/*
 * Scrolls this renderer's material texture upward while moving is set, to fake a running belt.
 */
using UnityEngine;

public class TreadmillMoving : MonoBehaviour
{
    private Material material;

	public bool moving;

    void Awake()
    {
        material = GetComponent<Renderer>().material;
    }

	void Update()
	{
    	if (moving)
		{
			// The offset rises by 0.5 per second; after 2 s it has grown by 1.0, one full texture
			// length.
			material.mainTextureOffset += new Vector2(0,.5f) * Time.deltaTime;
		}
	}
}
