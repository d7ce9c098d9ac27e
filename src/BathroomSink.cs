/*
 * Shows a light sprite while the Player touches the sink and plays a sound when it lights;
 * enabling the component hides the sprite so each activation starts dark.
 */
using UnityEngine;

public class BathroomSink : MonoBehaviour
{
    [SerializeField]
    GameObject lightSprite;

    void OnEnable()
    {
        lightSprite.SetActive(false);
    }
    
    void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.CompareTag("Player"))
        {
            lightSprite.SetActive(true);
            SFX.LightOn();
        }
    }

    void OnCollisionExit(Collision collision)
    {
        if(collision.gameObject.CompareTag("Player"))
        {
            lightSprite.SetActive(false);
        }
    }
}
