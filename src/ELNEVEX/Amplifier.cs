/*
 * Scales each audio sample passing through this object's filter by _volume while tracking a
 * decaying peak and a slow peak that only rises.
 */
using UnityEngine;

namespace ELNEVEX
{
    public class Amplifier : MonoBehaviour
    {
        public Texture2D tex_meter;
        public float _volume = 1;
        private float _peak = 0;
        private float _peakSlow = 0;

        void OnAudioFilterRead(float[] data, int channels)
        {
            // Decays the peak by 5% per audio buffer, so 1.0 becomes 0.95 before new samples are
            // scanned.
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
