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
            LocalMove,
            Scale
        }

        public AnimationType animationType;

        /// <summary>
        /// The end local position (LocalMove) or local scale (Scale); with isRelative, the change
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
                tween.Kill();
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
        /// Plays the tween again from its start values (src only passes fromHere = false). A tween
        /// already killed (autoKill after completing) is built anew.
        /// </summary>
        public void DORestart(bool fromHere)
        {
            if (tween == null || !tween.isActive)
            {
                CreateTween();
                tween.Play();
                return;
            }
            tween.Restart();
        }

        private void CreateTween()
        {
            Transform target = transform;
            Tweener created = animationType == AnimationType.LocalMove
                ? DOTween.To(() => target.localPosition, value => target.localPosition = value, endValueV3, duration, isRelative)
                : DOTween.To(() => target.localScale, value => target.localScale = value, endValueV3, duration, isRelative);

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
