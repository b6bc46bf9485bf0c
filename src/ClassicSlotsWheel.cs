/*
 * Builds one reel's column of cells from a prefab and fills them with a fixed symbol order,
 * fetching its spin component lazily.
 */
using UnityEngine;

[RequireComponent (typeof (ClassicSlotsWheelSpin))]
public class ClassicSlotsWheel : MonoBehaviour
{
	[SerializeField] private Vector2 m_gridSize;
	[SerializeField] private GameObject m_cellPrefab;
    [SerializeField] private GameObject m_cellAnimationPrefab;

	[SerializeField] public ClassicSlotsCell[] m_cells;
	[SerializeField] private int m_cellCount;

	[SerializeField] private ClassicSlotSymbol[] m_wheelOrder;

	private ClassicSlotsWheelSpin m_spin;
	
	public ClassicSlotsWheelSpin WheelSpin
	{
		get 
		{
			if (m_spin == null) {
				m_spin = GetComponent<ClassicSlotsWheelSpin> ();
			}
			return m_spin;
		}
	}

	private bool hasInit;
	
	public void Init()
	{
        if(!hasInit){
			
			transform.localPosition = new Vector3(m_gridSize.x, transform.localPosition.y);
			m_cells = new ClassicSlotsCell[m_cellCount];
			
			// The reel's local x is set to m_gridSize.x, and cells are stacked m_gridSize.y apart
			// starting one step below the origin: with a y of 2, four cells sit at -2, 0, 2 and 4.
			float l_moveCell = -1;

			for (int i = 0; i < m_cellCount; i++)
			{
				GameObject l_cell = Instantiate(m_cellPrefab);   
				l_cell.transform.SetParent(transform);          
				l_cell.transform.localPosition = new Vector3(0, m_gridSize.y * l_moveCell);
				l_cell.transform.localScale = Vector3.one;

				l_moveCell += 1;

				m_cells[i] = l_cell.GetComponent<ClassicSlotsCell>();    
			}

            hasInit = true;        
		}

		// Runs on every call, so later calls to Init reset the symbols without rebuilding the
		// cells; m_wheelOrder needs at least m_cellCount entries.
		for (int i = 0; i < m_cellCount; ++i)
		{
			m_cells [i].SetSymbol (m_wheelOrder[i],true, true);
		}
	}
	
	public int GetCellCount()
	{
		return m_cellCount;	
	}
}
