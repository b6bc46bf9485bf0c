/*
 * Asset holding one level's probability tables for normal and free spins, plus payouts.
 */
using UnityEngine;

public class SlotsDataHolder : ScriptableObject
{
    public int m_level;
    public ProbabilityTable[] m_probabilityTable;
    public ProbabilityTable[] m_freeSpinProbTable;
    public PayoutTable m_payoutTable;
}
