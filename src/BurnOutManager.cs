/*
 * Offers a coin grant at each of two burn-out tiers when the player's coins run low, and records
 * the tier reached.
 */
using UnityEngine;


public class BurnOutManager : NonMonoManager<BurnOutManager>
{
    // ----------------
    // Public Methods.
    // ----------------
    public void CheckBurnOut()
    {
        // Tier 0 checks the first threshold and tier 1 the second; at tier 2 or above nothing more
        // is offered.
        if (MonoManager<PlayerDataManager>.Instance.BurnOutTier < 1)
            FirstThreshold();
        else if (MonoManager<PlayerDataManager>.Instance.BurnOutTier < 2)
            SecondThreshold();
        else
            return;
    }

	// ----------------
    // Private Methods.
    // ----------------
    private void FirstThreshold()
    {
        if (MonoManager<PlayerDataManager>.Instance.Coins < 1000000)
        {
            // If the canvas is already open, the tier stays unchanged, so the offer can come back
            // on a later check.
            if (BaseCanvas<BurnOutCanvas>.Exist())
                return;

            // For example, at tier 0 with 800,000 coins the tier-1 canvas opens and the tier
            // becomes 1; the next offer waits until coins drop below 100,000.
            BaseCanvas<BurnOutCanvas>.Instance.Open(1, AddPlayerCoins);

            MonoManager<PlayerDataManager>.Instance.BurnOutTier = 1;
            MonoManager<DeltaDNAManager>.Instance.BurnoutTracking(MonoManager<PlayerDataManager>.Instance.BurnOutTier);
        }
		else
		{
		}
    }

    private void SecondThreshold()
    {
        if (MonoManager<PlayerDataManager>.Instance.Coins < 100000)
        {
            if (BaseCanvas<BurnOutCanvas>.Exist())
                return;

            BaseCanvas<BurnOutCanvas>.Instance.Open(2, AddPlayerCoins);

            MonoManager<PlayerDataManager>.Instance.BurnOutTier = 2;
            MonoManager<DeltaDNAManager>.Instance.BurnoutTracking(MonoManager<PlayerDataManager>.Instance.BurnOutTier);
        }
		else
		{
		}
    }

    private void AddPlayerCoins()
    {
        // Grants 500,000 coins, then opens the banner offer unless one is already open.
        MonoManager<PlayerDataManager>.Instance.AddPlayerCoins(500000, "Burn Out");

        if (BaseCanvas<BurnOutBannerOffer>.Exist())
            return;

        BaseCanvas<BurnOutBannerOffer>.Instance.Open();
    }
}
