/*
 * Shows a free-spin award whose size depends on how many scatters landed, drawing the count as
 * tens and ones digit sprites. Open shows the overlay and then sets the count and digits. When the
 * award animation ends, the spins and a bonus win are added to the slots game and the overlay
 * closes. For players above level 5 it also opens the share overlay if the rating overlay was
 * already used, or else flags that overlay to open.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdditionalSpinOverlay : BaseBundledOverlay<AdditionalSpinOverlay>
{
    [SerializeField]
    private Image[] m_tensImages;
    
    [SerializeField]
    private Image[] m_onesImages;

    [SerializeField]
    private Sprite[] m_numberSprites;

    private int m_spinTimes;

    public int SpinTimes
    {
        get { return m_spinTimes; }
    }

    private void Init()
    {
        // Three scatters give 5 spins and four give 10; five, or any other count, gives 15.
        switch (SlotsGameController.Instance.ScatterCounter)
        {
            case 3:
                m_spinTimes = 5;
                break;
            case 4:
                m_spinTimes = 10;
                break;
            case 5:
                m_spinTimes = 15;
                break;
            default:
                m_spinTimes = 15;
                break;
        }
        // The count is split into digits that index m_numberSprites by digit value, so 15 gives
        // tens 1 and ones 5, and 5 gives tens 0 and ones 5.
        var tens = m_spinTimes / 10;
        var ones = m_spinTimes % 10;
        for (int i = 0; i < m_tensImages.Length; i++)
        {
            m_tensImages[i].sprite = m_numberSprites[tens];
        }
        for (int i = 0; i < m_onesImages.Length; i++)
        {
            m_onesImages[i].sprite = m_numberSprites[ones];
        }
    }

    public void OnAnimationEnded()
    {
        SlotsGameController.Instance.AddFreeSpin(m_spinTimes);
        SlotsGameController.Instance.ApplyBonusWin(1, 0);
        if (PlayerDataManager.Instance.Level <= 5)
            Close();
        else
        {
            if (RateOverlay.Instance.rated)
            {
                ShareSideOverlay.Instance.Open(ShareType.FreeSpin);
                Close();
            }
            else
            {
                RateOverlay.Instance.shouldOpen = true;
                Close();
            }
        }
    }

    public override void Open()
    {
        base.Open();
        Init();
    }

    protected override void FadeIn()
    {
        // This override skips the timed fade and makes the overlay fully visible at once.
        GetComponent<CanvasGroup>().alpha = 1;
    }
}
