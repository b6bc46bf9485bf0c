/*
 * Builds one reel column. On the first Init it moves the reel to m_gridSize.x and stacks
 * m_cellCount cells from the prefabs, using the animation prefab for indices 0 to 4. Every call
 * then runs the cell animation setup on cells 2 to 4, or on cells 0 to 4 for ExpandedWild themes.
 */
using UnityEngine;

[RequireComponent(typeof(SlotsWheelSpin))]
public class SlotsWheel : MonoBehaviour
{
	#region Initialization
	[Header("Initialization")]
	[SerializeField]
	private Vector2 m_gridSize;
	[SerializeField]
	private GameObject m_cellPrefab;
	[SerializeField]
	private GameObject m_cellAnimationPrefab;
	[SerializeField]
	public SlotsCell[] m_cells;
	[SerializeField]
	private int m_cellCount;

	private SlotsWheelSpin m_spin;
	private bool hasInit;
	#endregion

	#region Properties
	public SlotsWheelSpin WheelSpin
	{
		get
		{
			if (m_spin == null)
			{
				m_spin = GetComponent<SlotsWheelSpin>();
			}

			return m_spin;
		}
	}
	#endregion

	#region Initialization
	public void Init()
	{
		if (!hasInit)
		{
			transform.localPosition = new Vector3(m_gridSize.x, transform.localPosition.y); 
			m_cells = new SlotsCell[m_cellCount];

			float yPos = -3.0f;

			int animateMinCellIndex = 0;
			int animateMaxCellIndex = 4;

			for (int i = 0; i < m_cellCount; i++)
			{
				GameObject go;

				if (i >= animateMinCellIndex && i <= animateMaxCellIndex)
				{
					go = Instantiate(m_cellAnimationPrefab);
				}
				else
				{
					go = Instantiate(m_cellPrefab);
				}

				go.transform.SetParent(transform);
				// Cell i sits at y = m_gridSize.y × (i − 3). For example, cell 0 is three rows
				// below the origin and cell 3 is at the origin.
				go.transform.localPosition = new Vector3(0.0f, m_gridSize.y * yPos);
				go.transform.localScale = Vector3.one;

				yPos += 1.0f;

				m_cells[i] = go.GetComponent<SlotsCell>();
			}

			hasInit = true;
		}

		int min = 2;
		int max = 5;

		if (MonoManager<SlotsGameController>.Instance.CurrentThemeType == ThemeType.ExpandedWild)
		{
			min = 0;
		}

		// max is exclusive, so this covers indices 2 to 4, or 0 to 4, all of them cells built from
		// the animation prefab. m_cellCount must be at least 5.
		for (int i = min; i < max; i++)
		{
			m_cells[i].CellAnimation.Init();
		}
	}
	#endregion
}
