/*
 * Fires animator triggers when an object tagged Player starts or stops touching this collider, and
 * fires a third trigger whenever the component is disabled, whatever is touching it.
 */
using UnityEngine;

public class AnimateOnCollides : MonoBehaviour {

	[SerializeField]
	Animator animator;

	[SerializeField]
	string animTrigOnCollide = "onCollide";
	
	[SerializeField]
	string animTrigOnLeave = "onLeave";
	
	[SerializeField]
	string animTrigOnDisable = "onDisable";

	void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.CompareTag("Player"))
        {
			animator.SetTrigger(animTrigOnCollide);
		}
    }

	void OnCollisionExit(Collision collision)
    {
        if(collision.gameObject.CompareTag("Player"))
        {
			animator.SetTrigger(animTrigOnLeave);
		}
    }
	
	void OnDisable()
    {
		animator.SetTrigger(animTrigOnDisable);
    }
}
