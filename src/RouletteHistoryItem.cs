/*
 * History entry for one roulette result, moved to first among its siblings so the newest comes
 * first, and colored green, red or black by number.
 */
using UnityEngine;
using UnityEngine.UI;

public class RouletteHistoryItem : MonoBehaviour
{

	[SerializeField] private Image m_bg;
	[SerializeField] private Text m_valueText;
	Color GREEN = new Color(0, 0.7f, 0);
	Color RED = new Color(0.7f, 0, 0);

	public void Init(int p_value)
	{
		this.transform.SetAsFirstSibling();
		// 37 is displayed as "00" and, like 0, gets the green background.
		if (p_value == 37)
		{
			m_valueText.text = "00";
		}
		else
		{
			m_valueText.text = "" + p_value;
		}

		switch (p_value)
		{
			case 0:
			case 37:
				m_bg.color = GREEN;
				break;
			case 1:
			case 3:
			case 5:
			case 7:
			case 9:
			case 12:
			case 14:
			case 16:
			case 18:
			case 19:
			case 21:
			case 23:
			case 25:
			case 27:
			case 30:
			case 32:
			case 34:
			case 36:
				m_bg.color = RED;
				break;
			default:
				m_bg.color = Color.black;
				break;
		}
	}
}
