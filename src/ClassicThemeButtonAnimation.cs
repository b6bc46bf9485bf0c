/*
 * Clears a linked theme button's lock after refreshing its cache indicator.
 */
using UnityEngine;

public class ClassicThemeButtonAnimation : MonoBehaviour
{
	public ClassicThemeButton m_themeButton;

	public void RemoveLock ()
	{
		m_themeButton.CheckIfCached ();
		m_themeButton.SetLock (false);
	}
}
