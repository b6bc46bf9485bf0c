using UnityEngine;

/// <summary>
/// The coin-purchase welcome banner kept after it was shown, so the promo button can show it
/// again: its product, the coins it gives, its picture and whether the store price is shown.
/// </summary>
public class WelcomeModel
{
    private string m_productId;
    private long m_coinsReward;
    private Sprite m_image;
    private bool m_showPrice;

    public WelcomeModel(string p_productId, long p_coinsReward, Sprite p_image, bool p_showPrice)
    {
        m_productId = p_productId;
        m_coinsReward = p_coinsReward;
        m_image = p_image;
        m_showPrice = p_showPrice;
    }

    public string ProductID
    {
        get { return m_productId; }
    }

    public long CoinsReward
    {
        get { return m_coinsReward; }
    }

    public Sprite Image
    {
        get { return m_image; }
    }

    public bool ShowPrice
    {
        get { return m_showPrice; }
    }

    /// <summary>
    /// Only coin-purchase banners are kept.
    /// </summary>
    public WelcomeType Type
    {
        get { return WelcomeType.COIN_IAP; }
    }
}
