/*
 * Fills the reward panel after a design is submitted. It picks a comment from the count of pieces
 * sharing one style and the count of pieces placed, adds up to three bonus furniture items through
 * the design-home manager, and keeps the coin amount. A tap either shows a second screen (extra
 * furniture, or a gold briefcase for a completed event set) or closes the panel. Closing opens the
 * coin reward overlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class DesignHomeReward : MonoBehaviour {

    [SerializeField] private Text m_zoeyComment;
    [SerializeField] private GameObject m_secondScreen;
    [SerializeField] private Image m_furniture1;
    [SerializeField] private Image m_furniture2;
    [SerializeField] private Image m_furniture3;

    /// <summary>
    /// Set by Open and used up by the first tap, so the second screen shows at most once per Open.
    /// </summary>
    private bool m_hasSecondScreen;
    /// <summary>
    /// True only when 13 same pieces are of a type outside the five named cases.
    /// </summary>
    private bool eventThemeComplete = false;
    private ulong designHomeCoinReward;

    public void Open(ulong p_coinsReward, int p_furnitureCount, int p_highestSame, FurnitureType p_type, bool p_eventThemeComplete = false) {

        // Reset on each Open so an earlier event completion does not carry over.
        eventThemeComplete = false;
        gameObject.SetActive(true);

        string comment = "";
        m_secondScreen.SetActive(false);
        m_hasSecondScreen = false;

        // The style checks come before the count checks. For example, 13 pieces with 8 of one
        // style get the "more consistent" comment, not the fully furnished one. A full match of
        // one of the five named types also updates that type's achievement.
        if (p_highestSame == 13) {
            switch (p_type) {
                case FurnitureType.Designer:
                    comment = "Posh! Trendy! Glamour! You've got a great sense of style! You deserve a big reward!";
                    CasinoGPGManager.Instance.UpdatePlayerAchievement("ACHIEVEMENT_ID_DESIGNER_SET");
                    break;
                case FurnitureType.English:
                    comment = "Nothing like a classy look to make you feel like royalty! Here's a reward! Good day!";
                    CasinoGPGManager.Instance.UpdatePlayerAchievement("ACHIEVEMENT_ID_ENGLISH_SET");
                    break;
                case FurnitureType.Italian:
                    comment = "Bravo! The Italians always know how to make it work! Bene, grazie! Ciao!";
                    CasinoGPGManager.Instance.UpdatePlayerAchievement("ACHIEVEMENT_ID_ITALIAN_SET");
                    break;
                case FurnitureType.Modern:
                    comment = "A fresh, modern look! I love it! Simple, yet elegant! Here's for your troubles!";
                    CasinoGPGManager.Instance.UpdatePlayerAchievement("ACHIEVEMENT_ID_MODERN_SET");
                    break;
                case FurnitureType.Moroccan:
                    comment = "Wow! Look at all these patterns! The ornaments are amazing! Here's your reward! Shokran!";
                    CasinoGPGManager.Instance.UpdatePlayerAchievement("ACHIEVEMENT_ID_MOROCCAN_SET");
                    break;
                // Any other type is treated as a completed event set: no achievement, and the flag
                // that withholds the furniture rewards below.
                default:
                    comment = "Amazing! You've completed this limited-edition set! You deserve something extra!";
                    eventThemeComplete = true;
                    break;
            }
        } else if (p_highestSame >= 10) {
            comment = "Looking good! Almost there in terms of consistency too! Keep it up!";
        } else if (p_highestSame >= 7) {
            comment = "Ohhh, it's looking more consistent! Try collecting more of the same style next time!";
        } else if (p_furnitureCount == 13) {
            comment = "Nice, a fully furnished room! Here's a reward.";
        } else if (p_furnitureCount >= 10) {
            comment = "The room's almost completely furnished! Keep up the good work!";
        } else if (p_furnitureCount >= 7) {
            comment = "It's starting to look furnished! Try adding more to it next time!";
        } else {
            comment = "It's a bit lacking. Try putting more furniture next time!";
        }

        m_zoeyComment.text = comment;

        // Starting values; each reward block below overwrites both before use.
        FurnitureClass furnitureClass = FurnitureClass.Carpet;
        FurnitureType furnitureType = FurnitureType.Designer;

        #region 13 SAME FURNITURE REWARD - DESIGNER FURNITURE
        // The tiers add up. A full match earns a Designer piece plus the two random pieces below,
        // 10 to 12 same earns two random pieces, and 7 to 9 earns one. Each piece is added to the
        // player's furniture as well as shown.
        if (p_highestSame == 13 && !eventThemeComplete) {
            furnitureClass = BundledManager<DesignHomeManager>.Instance.GetRandomFurnitureClass();
            furnitureType = FurnitureType.Designer;
            m_furniture1.gameObject.SetActive(true);
            m_furniture1.sprite = BundledManager<DesignHomeManager>.Instance.GetFurnitureIcon(furnitureType, furnitureClass);
            BundledManager<DesignHomeManager>.Instance.AddFurniture(furnitureType, furnitureClass);
        } else {
            m_furniture1.gameObject.SetActive(false);
        }
        #endregion

        #region 10 SAME FURNITURE REWARD - RANDOM TYPE FURNITURE
        if (p_highestSame >= 10 && !eventThemeComplete) {
            furnitureClass = BundledManager<DesignHomeManager>.Instance.GetRandomFurnitureClass();
            furnitureType = BundledManager<DesignHomeManager>.Instance.GetRandomFurnitureType();
            m_furniture2.gameObject.SetActive(true);
            m_furniture2.sprite = BundledManager<DesignHomeManager>.Instance.GetFurnitureIcon(furnitureType, furnitureClass);
            BundledManager<DesignHomeManager>.Instance.AddFurniture(furnitureType, furnitureClass);
        } else {
            m_furniture2.gameObject.SetActive(false);
        }
        #endregion

        #region 7 SAME REWARD - RANDOM TYPE FURNITURE
        if (p_highestSame >= 7 && !eventThemeComplete) {
            furnitureClass = BundledManager<DesignHomeManager>.Instance.GetRandomFurnitureClass();
            furnitureType = BundledManager<DesignHomeManager>.Instance.GetRandomFurnitureType();
            m_furniture3.gameObject.SetActive(true);
            m_furniture3.sprite = BundledManager<DesignHomeManager>.Instance.GetFurnitureIcon(furnitureType, furnitureClass);
            BundledManager<DesignHomeManager>.Instance.AddFurniture(furnitureType, furnitureClass);

            // Only the 7-or-more tier turns on the second screen for ordinary furniture rewards.
            m_hasSecondScreen = true;
        } else {
            m_furniture3.gameObject.SetActive(false);
        }
        #endregion

        #region EVENT THEME COMPLETE REWARD - GOLD BRIEFCASE
        // An event set gets no furniture items but still gets the second screen, which opens the
        // gold briefcase.
        if (eventThemeComplete) {
            m_hasSecondScreen = true;
        }
        #endregion

        // Kept for Close, which passes it to the coin reward overlay.
        designHomeCoinReward = p_coinsReward;
    }

    /// <summary>
    /// With a second screen pending, the first tap shows it and replaces the comment, and the next
    /// tap closes. With none pending, the first tap closes.
    /// </summary>
    public void OnTapAnywhere() {
        if (m_hasSecondScreen) {
            m_secondScreen.SetActive(true);
            m_hasSecondScreen = false;
            if (!eventThemeComplete) { m_zoeyComment.text = "In addition, here's some furniture for your next design project, looking forward to next time!"; }
            else {
                m_zoeyComment.text = "Congratulations! You've completed this event's furniture set! Here's a gold briefcase as a bonus!";
                BaseBundledOverlay<GachaOverlay>.Instance.OpenGatcha(GatchaType.GOLD, null, null, false);
            }
        } else {
            Close();
        }
    }

    public void Close() {
        // The coin popup is skipped while the tutorial runs (the overlay may exist after it, made
        // again by a later Instance read).
        if (!BaseBundledOverlay<DesignHomeTutorialOverlay>.Exist() || !BaseBundledOverlay<DesignHomeTutorialOverlay>.Exist().m_isOnTutorial) {
            BaseCanvas<DesignHomeRewardOverlay>.Instance.Open(designHomeCoinReward);
        }
        gameObject.SetActive(false);
    }
}
