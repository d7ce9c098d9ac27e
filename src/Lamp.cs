/*
 * Lights a sprite for 1.5 seconds, with a sound, when the player collides with the lamp. The lit
 * flag blocks retriggering until the coroutine clears it. Enabling or disabling the object resets
 * it to unlit.
 */
using System.Collections;
using UnityEngine;

public class Lamp : MonoBehaviour
{
    [SerializeField] private GameObject lightSprite;

    private bool lit = false;

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player") && !lit && lightSprite != null)
        {
            SFX.LightOn();
            lightSprite.SetActive(true);
            lit = true;
            // Unity stops this coroutine if the object is disabled mid-wait, so OnDisable also has
            // to clear lit.
            StartCoroutine(WaitOff());
        }
    }

    private IEnumerator WaitOff()
    {
        yield return new WaitForSeconds(1.5f);

        if (lightSprite != null)
        {
            lightSprite.SetActive(false);
            lit = false;
        }
    }

    private void OnEnable()
    {
        if (lightSprite != null)
        {
            lightSprite.SetActive(false);
            lit = false;
        }
    }

    private void OnDisable()
    {
        if (lightSprite != null)
        {
            lightSprite.SetActive(false);
            lit = false;
        }
    }
}
