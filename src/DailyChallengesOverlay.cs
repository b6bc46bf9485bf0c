/*
 * Shows three daily challenges, each with its game mode, reward and progress, read by slot index
 * from DailyChallengesManager. UpdateData redraws every slot on open and after each claim.
 * ClaimReward credits a chip reward to the player, then marks the slot claimed with the manager
 * and redraws.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyChallengesOverlay : BaseOverlay<DailyChallengesOverlay>
{
    [SerializeField]
    private Text[] m_modeText;

	[SerializeField]
	private Text[] m_rewardText;

    [SerializeField]
    private Button[] m_claimButtons;

    [SerializeField]
    private Text[] m_progressText;

    public override void Open()
    {
        base.Open();
        UpdateData();
    }

    void UpdateData()
    {
        // The slot count is fixed at three, so every serialized array needs at least three
        // entries. A mode or reward type not matched below leaves that label's previous text.
        for (int i = 0; i < 3; i++)
        {
            ChallengeData data = NonMonoManager<DailyChallengesManager>.Instance.GetChallengeData(i);

            switch (data.Mode)
            {
                case ChallengeGameMode.Blackjack:
                    m_modeText[i].text = "BLACKJACK";
                    break;
                case ChallengeGameMode.Slots:
                    m_modeText[i].text = "SLOTS";
                    break;
                case ChallengeGameMode.Roulette:
                    m_modeText[i].text = "ROULETTE";
                    break;
                case ChallengeGameMode.VideoPoker:
                    m_modeText[i].text = "VIDEO POKER";
                    break;
            }

			DailyRewardData rewardData = NonMonoManager<DailyChallengesManager>.Instance.GetReward(i);

			switch(rewardData.RewardType)
			{
				case DailyRewardType.chips:
					m_rewardText[i].text = rewardData.Amount.ConvertToSymbol() + " CHIPS";
					break;
				case DailyRewardType.vip:
					m_rewardText[i].text = rewardData.Amount.ConvertToSymbol() + " VIP POINTS";
					break;
			}

            // Button state: done and collected shows CLAIMED and is locked. Done but not collected
            // enables CLAIM. Otherwise the text shows progress such as 4/10 and the button stays
            // locked.
            if (data.IsDone && data.HasCollected)
            {
                m_claimButtons[i].interactable = false;
                m_progressText[i].text = "CLAIMED";
            }
            else if (data.IsDone && !data.HasCollected)
            {
                m_claimButtons[i].interactable = true;
                m_progressText[i].text = "CLAIM";
            }
            else {
                m_claimButtons[i].interactable = false;
                m_progressText[i].text = data.CurrentValue + "/" + data.Goal;
            }
        }
    }

    public void ClaimReward(int p_position)
    {
        // The reward is looked up before the manager's ClaimReward marks the slot, so the amount
        // credited is this slot's pending reward.
        DailyRewardData rewardData = NonMonoManager<DailyChallengesManager>.Instance.GetReward(p_position);

        switch (rewardData.RewardType)
        {
            case DailyRewardType.chips:
				MonoManager<PlayerDataManager>.Instance.AddPlayerCoins ((ulong)rewardData.Amount,"Daily Challenges");
                break;
            case DailyRewardType.vip:
                break;
        }

        NonMonoManager<DailyChallengesManager>.Instance.ClaimReward(p_position);
        // Redraw so the claimed slot switches to CLAIMED.
        UpdateData();
    }
}
