/*
 * Reward popup that shows the coin amount passed to Open. On Okay it credits that amount to the
 * player, refreshes the top bar coin count, spawns five coin effects from the claim button and
 * closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class DesignHomeRewardOverlay : BaseOverlay<DesignHomeRewardOverlay>
{
    [SerializeField]
    private GameObject claimBtn;

    [SerializeField]
    private Text rewardText;

    private ulong coinReward;

    public void Open(ulong p_reward)
    {
        coinReward = p_reward;
        rewardText.text = ((long)coinReward).ConvertToSymbol();
        base.Open();
    }
    public void OnClickOkay()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt", false);
        MonoManager<PlayerDataManager>.Instance.AddPlayerCoins(coinReward, "Design Home Submit Reward");
        BaseCanvas<TopBarHUD>.Instance.UpdateCoins();
        BaseCanvas<TopBarHUD>.Instance.SpawnCoins(claimBtn.transform.position, 5);

        Close();
    }
}
