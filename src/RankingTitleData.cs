/*
 * Read-only record of one ranking entry: its level threshold, display title and sprite, all set
 * once in the constructor.
 */
using UnityEngine;

public class RankingTitleData
{
	public RankingTitleData(int p_level, string p_title, Sprite p_sprite)
	{
		m_title = p_title;
		m_level = p_level;
		m_sprite = p_sprite;
	}

	private string m_title;
	public string Title{ get{ return m_title; } }

	private int m_level;
	public int Level{ get{ return m_level; } }

	private Sprite m_sprite;
	public Sprite RankingSprite{ get{ return m_sprite; } }

}
