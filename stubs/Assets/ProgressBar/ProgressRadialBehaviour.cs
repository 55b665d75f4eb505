// Stand-in for the progress-bar asset-store package.
// SKELETON: the fighting issue works out and writes its behaviour.
using UnityEngine;
using UnityEngine.Events;

namespace ProgressBar
{
    public class ProgressRadialBehaviour : MonoBehaviour
    {
        public float Value;
        public float ProgressSpeed;
        public bool TriggerOnComplete;
        public UnityEvent OnCompleteMethods = new UnityEvent();
        public bool isDone => false;
        public bool isPaused => false;
        public void SetFillerSizeAsPercentage(float percent) { throw new System.NotImplementedException(); }
    }
}
namespace ProgressBar.Demo { internal static class Namespace { } }
