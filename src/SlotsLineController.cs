using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The drawn paylines of the machine, one object per line in payline order, all hidden until a
/// winning line is shown.
/// </summary>
public class SlotsLineController : MonoBehaviour
{
    [SerializeField]
    private GameObject m_linePrefab;

    private List<GameObject> m_lines = new List<GameObject>();

    /// <summary>
    /// Builds p_lineCount hidden lines, replacing those of the machine played before.
    /// </summary>
    public void Init(int p_lineCount)
    {
        for (int i = 0; i < m_lines.Count; i++)
        {
            Destroy(m_lines[i]);
        }
        m_lines.Clear();

        for (int i = 0; i < p_lineCount; i++)
        {
            GameObject line = Instantiate(m_linePrefab);
            line.name = "Line" + (i + 1);
            line.transform.SetParent(transform, false);
            line.SetActive(false);
            m_lines.Add(line);
        }
    }

    /// <summary>
    /// p_line is the 0-based payline index the scorer uses.
    /// </summary>
    public void ActivateLine(int p_line)
    {
        m_lines[p_line].SetActive(true);
    }

    public void DeactivateLine(int p_line)
    {
        m_lines[p_line].SetActive(false);
    }

    public void ResetAll()
    {
        for (int i = 0; i < m_lines.Count; i++)
        {
            m_lines[i].SetActive(false);
        }
    }
}
