/*
 * Demo input: turns wind off at start, then on each Space press switches rain between off and full
 * and flips wind, doing nothing while RainScript is unassigned.
 */
using UnityEngine;

namespace DigitalRuby.RainMaker
{
	public class DemoScriptStartRainOnSpaceBar : MonoBehaviour
	{
		public BaseRainScript RainScript;

		private void Start()
		{
			if (RainScript == null)
			{
				return;
			}
			RainScript.EnableWind = false;
		}

		private void Update()
		{
			if (RainScript == null)
			{
				return;
			}

			if (Input.GetKeyDown(KeyCode.Space))
			{
				RainScript.RainIntensity = (RainScript.RainIntensity == 0.0f ? 1.0f : 0.0f);
				RainScript.EnableWind = !RainScript.EnableWind;
			}
		}
	}
}
