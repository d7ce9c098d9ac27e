/*
 * On player contact, calls ResetPlayerJumps and then Punch on the bottle manager, plays the tire
 * sound, and punches the tire's y scale down by 0.25 over 0.5 seconds.
 */
using DG.Tweening;
using UnityEngine;

public class Tire : MonoBehaviour
{
  Vector3 scaleDown = new Vector3(0, 0.25f, 0);

  void OnCollisionEnter(Collision collision)
  {
    if (collision.gameObject.CompareTag("Player"))
    {
      PlayerBottleManager.Instance.ResetPlayerJumps();
      PlayerBottleManager.Instance.Punch();
      SFX.Tire();
      transform.DOPunchScale(-scaleDown, 0.5f, 0, 1);
    }
  }
}
