using UnityEngine;

namespace ELNEVEX
{
    /// <summary>
    /// Allows to apply DSP 'on the fly' to sfx clips.
    /// This allows for using this effect on clips without having to process the source clip itself.
    /// </summary>
    public class SFXAudioFilter : MonoBehaviour
    {
        public float _volume = 1;
        public float _peak = 0;
        public float _peakSlow = 0;

        void OnEnable()
        {
            // This component has no OnGUI layout pass.
            useGUILayout = false;
        }

        void OnAudioFilterRead(float[] data, int channels)
        {
            // _peak decays by 5% per buffer, but _peakSlow never decays and holds the highest peak
            // since the component was created.
            _peak *= 0.95f;
            for (var i = 0; i < data.Length; ++i)
            {
                data[i] *= _volume;
                _peak = Mathf.Max(Mathf.Abs(data[i]), _peak);
                _peakSlow = Mathf.Max(_peakSlow, _peak);
            }
        }
    }
}
