/*
 * Pairs a daily reward type with its amount, stored as a long.
 */
using UnityEngine;

public class DailyRewardData
{
	public DailyRewardType RewardType;
	public long Amount;

	public DailyRewardData(DailyRewardType p_type, long p_amount)
	{
		RewardType = p_type;
		Amount = p_amount;
	}
}
