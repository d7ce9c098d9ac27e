/*
 * Plays a positional sound once, on the first collision with an object on the Ground layer.
 * Objects with no Rigidbody start out already marked as collided.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
public class OnGroundSound : MonoBehaviour
{
	Rigidbody rigidbody;
	bool collided;
	[SerializeField]
	string soundName;

	void Start()
	{
		if (gameObject.GetComponent<Rigidbody>() != null)
		{
			rigidbody = gameObject.GetComponent<Rigidbody>();
			collided = false;
		}
		else
		{
			collided = true;
		}
	}

	private void OnCollisionEnter(Collision collision)
	{
		if (!collided)
		{
			if (LayerMask.NameToLayer("Ground") == collision.gameObject.layer)
			{
				MasterAudio.PlaySound3DAtTransformAndForget(soundName, transform);
				collided = true;
			}
		}
	}

	private void OnDisable()
	{
		// Re-arms the sound. Start does not run again when the object is re-enabled, so this also
		// holds for objects that had no Rigidbody.
		collided = false;
	}
}
