/*
 * On the first Player contact, tilts the Rigidbody about Z from 0 to angleTurn degrees over
 * timeAnim seconds with an ease-out tween, applying each step through MoveRotation. No new tilt
 * starts while the tween is alive or after it completes, until OnDisable clears triggered and
 * resets the rotation.
 */
using System;
using DG.Tweening;
using UnityEngine;

[System.Serializable]
public class StopRightMover : InteractPrimitive
{
    private Transform parent;
    private Rigidbody body;
    private Vector3 initLocalPos;
    private Vector3 initGlobalPos;
    private float angle;
    private Tween tweenRot;
    private bool triggered = false;

    public float angleTurn = -30;
    public float timeAnim = 3;

    public override void Init()
    {
        body = GetComponent<Rigidbody>();
        initLocalPos = body.transform.localPosition;
        initGlobalPos = this.transform.parent.position;
        tweenRot = null;
    }

    private void Tilt()
    {
        angle = 0;
        tweenRot = DOTween.To(() => angle, (a) => angle = a, angleTurn, timeAnim)
            .SetEase(Ease.OutSine)
            .OnStart(() =>
            {
                SFX.Shelf_2();
            })
            .OnUpdate(() =>
            {
                // MoveRotation sets an absolute rotation, so any X or Y rotation of the body is
                // replaced with zero on each update.
                body.MoveRotation(Quaternion.Euler(0, 0, angle));
            })
            .OnComplete(() =>
            {
                tweenRot = null;
                triggered = true;
            });
    }

    void OnCollisionEnter(Collision collision)
    {
        if (null != tweenRot || triggered)
        {
            return;
        }

        if (collision.gameObject.CompareTag("Player"))
        {
            Tilt();
        }
    }

    public override void OnEnable()
    {
        Init();
        body.rotation = Quaternion.identity;
        tweenRot.Kill();
        tweenRot = null;
    }

    public override void OnDisable()
    {
        base.OnDisable();

        this.triggered = false;
        body.rotation = Quaternion.identity;
        tweenRot.Kill();
        tweenRot = null;
    }
}
