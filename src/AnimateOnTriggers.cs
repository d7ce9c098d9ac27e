/*
 * Fires animator triggers when any collider enters or leaves this trigger, with no tag check, and
 * fires a third trigger whenever the component is disabled.
 */
using UnityEngine;

public class AnimateOnTriggers : MonoBehaviour {

	[SerializeField]
	Animator animator;

	[SerializeField]
	string animTrigOnCollide = "onCollide";
	
	[SerializeField]
	string animTrigOnLeave = "onLeave";
	
	[SerializeField]
	string animTrigOnDisable = "onDisable";

	void OnTriggerEnter(Collider other)
    {
			animator.SetTrigger(animTrigOnCollide);
    }

	void OnTriggerExit(Collider other)
    {
			animator.SetTrigger(animTrigOnLeave);
    }
	
	void OnDisable()
    {
		animator.SetTrigger(animTrigOnDisable);
    }
}
