// Stand-in for the progress-bar asset-store package: a radial bar whose filler moves toward Value
// (0 to 100) at ProgressSpeed percent a second; it draws nothing. When the filler is full, the bar
// is done and, with TriggerOnComplete, calls its OnCompleteMethods once.
using UnityEngine;
using UnityEngine.Events;

namespace ProgressBar
{
    public class ProgressRadialBehaviour : MonoBehaviour
    {
        public float Value;
        public float ProgressSpeed;
        public bool TriggerOnComplete = true;
        public UnityEvent OnCompleteMethods = new UnityEvent();
        float m_Filler;

        public bool isDone => m_Filler >= 100f;
        public bool isPaused => ProgressSpeed == 0 || m_Filler == Value;

        public void SetFillerSizeAsPercentage(float percent) => Fill(percent);

        void Update()
        {
            if (!isDone) Fill(Mathf.MoveTowards(m_Filler, Value, ProgressSpeed * Time.deltaTime));
        }

        void Fill(float percent)
        {
            bool wasDone = isDone;
            m_Filler = Mathf.Clamp(percent, 0, 100);
            if (isDone && !wasDone && TriggerOnComplete) OnCompleteMethods.Invoke();
        }
    }
}
namespace ProgressBar.Demo { internal static class Namespace { } }
