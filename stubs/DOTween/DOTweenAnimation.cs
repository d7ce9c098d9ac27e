// Stand-in for DOTween Pro's DOTweenAnimation (DG.Tweening): a component that builds one tween of its own transform from inspector settings.
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Builds its tween on Awake from the settings below and plays it at once when autoPlay is on,
    /// else holds it paused until DOPlay or DORestart. The tween is killed with the component.
    /// </summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        public enum AnimationType
        {
            None,
            Move,
            LocalMove,
            Scale
        }

        public AnimationType animationType = AnimationType.Move;

        /// <summary>
        /// The end position (Move, LocalMove) or local scale (Scale); with isRelative, the change
        /// added to the value the tween starts from.
        /// </summary>
        public Vector3 endValueV3;
        public bool isRelative;
        public float duration = 1f;
        public Ease easeType = Ease.OutQuad;

        /// <summary>
        /// -1 = forever.
        /// </summary>
        public int loops = 1;
        public LoopType loopType = LoopType.Restart;
        public bool autoPlay = true;
        public bool autoKill = true;

        [NonSerialized] public Tween tween;

        private void Awake()
        {
            CreateTween();
        }

        private void OnDestroy()
        {
            if (tween != null)
            {
                tween.Kill(false);
                tween = null;
            }
        }

        /// <summary>
        /// Plays the tween from where it is.
        /// </summary>
        public void DOPlay()
        {
            if (tween != null)
            {
                tween.Play();
            }
        }

        public void DOPause()
        {
            if (tween != null)
            {
                tween.Pause();
            }
        }

        /// <summary>
        /// Puts the target back at the tween's start and pauses.
        /// </summary>
        public void DORewind()
        {
            if (tween != null)
            {
                tween.Rewind();
            }
        }

        /// <summary>
        /// Plays the tween again from its start; with fromHere, from the target's current value. A
        /// tween already killed (autoKill after completing) is built anew.
        /// </summary>
        public void DORestart(bool fromHere = false)
        {
            if (tween == null || !tween.isActive)
            {
                CreateTween();
                if (tween != null)
                {
                    tween.Play();
                }
                return;
            }
            tween.Restart(fromHere);
        }

        private void CreateTween()
        {
            Transform target = transform;
            Tweener created;
            switch (animationType)
            {
                case AnimationType.Move:
                    created = DOTween.To(() => target.position, value => target.position = value, endValueV3, duration, isRelative);
                    break;
                case AnimationType.LocalMove:
                    created = DOTween.To(() => target.localPosition, value => target.localPosition = value, endValueV3, duration, isRelative);
                    break;
                case AnimationType.Scale:
                    created = DOTween.To(() => target.localScale, value => target.localScale = value, endValueV3, duration, isRelative);
                    break;
                default:
                    tween = null;
                    return;
            }

            created.target = target;
            created.SetEase(easeType).SetLoops(loops, loopType).SetAutoKill(autoKill);
            if (!autoPlay)
            {
                created.Pause();
            }
            tween = created;
        }
    }
}
