// Stand-in for DOTween's DOTweenPath component: a path tween on its transform built from waypoints (wps).
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenPath : MonoBehaviour
    {
        public float delay;
        public float duration = 1;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType;
        public PathType pathType;
        public int pathResolution = 10;
        public bool isLocal;
        public bool relative;
        public bool autoPlay = true;
        public List<Vector3> wps = new List<Vector3>();
        public Tween tween;

        void Awake()
        {
            GetTween();
        }

        public Tween GetTween()
        {
            if (tween == null || !ReferenceEquals(tween.target, transform))
            {
                tween = ShortcutExtensions.Path(transform, wps.ToArray(), duration, pathType, pathResolution, isLocal, relative)
                    .SetDelay(delay).SetEase(easeType).SetLoops(loops, loopType);
                tween.playing = autoPlay;
            }
            return tween;
        }

        public void DOPlay()
        {
            GetTween().Play();
        }
    }
}
