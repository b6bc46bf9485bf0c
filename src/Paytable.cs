/*
 * Serializable bundle of scene references for a pay-table panel: the panel root, image groups for
 * the jackpot, the three wilds and the low and high symbol rows, a list of display objects and a
 * payline count. It has no behavior of its own.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Paytable
{
    public GameObject m_panel = null;

    public UnityEngine.UI.Image[] m_jackpot = null;
    public UnityEngine.UI.Image m_wild1 = null;
    public UnityEngine.UI.Image m_wild2 = null;
    public UnityEngine.UI.Image m_wild3 = null;
    public UnityEngine.UI.Image[] m_low0 = null;
    public UnityEngine.UI.Image[] m_low1 = null;
    public UnityEngine.UI.Image[] m_low2 = null;
    public UnityEngine.UI.Image[] m_high0 = null;
    public UnityEngine.UI.Image[] m_high1 = null;
    public UnityEngine.UI.Image[] m_high2 = null;

    public List<GameObject> m_display = new List<GameObject>();

    public int payline;
}
