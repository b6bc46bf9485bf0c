/*
 * Tints the image with m_colors[p_level], so m_colors needs an entry for every level passed in.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MansionRoomUnique : MonoBehaviour
{
	[SerializeField]
	private Image m_image;
	[SerializeField]
	private Color[] m_colors;

	public void Init(int p_level)
	{
		m_image.color = m_colors[p_level];
	}
}
