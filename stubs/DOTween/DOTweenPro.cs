// Stand-in for DOTween Pro's DOTweenPath and DOTweenVisualManager: a path set on a scene object, restarted when the manager is enabled.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening
{
    public class DOTweenPath : MonoBehaviour
    {
        public float duration = 1f;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType;
        public PathType pathType;
        public bool autoPlay = true;
        public List<Vector3> wps = new List<Vector3>();
        public UnityEvent onComplete = new UnityEvent();
        public Tween tween;

        void Start()
        {
            if (autoPlay) DORestart();
        }

        // Walks the waypoints again from the current position.
        public void DORestart()
        {
            if (tween != null) tween.Kill();
            tween = transform.DOPath(wps.ToArray(), duration, pathType).SetEase(easeType).SetLoops(loops, loopType)
                .OnComplete(() => onComplete.Invoke());
        }
    }

    public class DOTweenVisualManager : MonoBehaviour
    {
        void OnEnable()
        {
            DOTweenPath path = GetComponent<DOTweenPath>();
            if (path != null) path.DORestart();
        }
    }
}
