// Stand-in for the Rain Maker package's rain effect (DigitalRuby.RainMaker.BaseRainScript): keeps the
// rain intensity (0 is off) and whether wind blows; no rain, wind or sound is made.
using UnityEngine;

namespace DigitalRuby.RainMaker
{
    public class BaseRainScript : MonoBehaviour
    {
        public float RainIntensity;
        public bool EnableWind;
    }
}
