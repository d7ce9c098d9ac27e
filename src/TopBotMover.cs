/*
 * Bobs the Rigidbody up and down forever by tweening a Y offset between minY and maxY and moving
 * the body to the parent's position plus that offset on each update. Each Move kills any running
 * tween and picks a duration of timeAnim plus a random bias, so with the defaults each leg lasts
 * 2.5 to 3.5 seconds and copies drift out of phase.
 */
using UnityEngine;
using DG.Tweening;

[System.Serializable]
public class TopBotMover : InteractPrimitive
{
    private Rigidbody body;
    private Vector3 initLocalPos;
    private Vector3 initGlobalPos;

    private float localY;
    private Tween mover;

    public float minY = -0.5f;
    public float maxY = 0.5f;
    public float timeAnim = 3;
    public float timeAnimRndBias = 0.5f;

    public override void Init()
    {
        body = GetComponent<Rigidbody>();
        initLocalPos = body.transform.localPosition;
        initGlobalPos = this.transform.parent.position;
        Move();
    }

    public void Move()
    {
        if (null != mover)
        {
            mover.Kill();
            mover = null;
        }

        localY = minY;
        mover = DOTween.To(() => localY, (a) => localY = a, maxY, timeAnim + UnityEngine.Random.Range(-timeAnimRndBias, timeAnimRndBias))
            .SetEase(Ease.InOutSine)
            .SetLoops(-1, LoopType.Yoyo)
            .OnUpdate(() =>
            {
                body.MovePosition(this.transform.parent.position + new Vector3(0, localY, 0));
            });
    }

    public override void OnDisable()
    {
        if (null != mover)
        {
            mover.Kill();
            mover = null;
        }
    }

    public override void OnEnable()
    {
        Init();
        // Init already calls Move, so this second call kills the tween just made and re-rolls its
        // duration.
        Move();
    }
}
