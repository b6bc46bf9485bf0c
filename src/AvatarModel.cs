/// <summary>
/// One avatar of the avatar shop, as the server lists it: the store product, its price and
/// currency, the avatar image (content), its title (the key the player's owned avatars are saved
/// under) and its description (a flag's country).
/// </summary>
public class AvatarModel
{
    private string m_productId;
    private string m_price;
    private string m_currency;
    private string m_content;
    private string m_title;
    private string m_description;

    public AvatarModel(string p_productId, string p_price, string p_currency, string p_content, string p_title, string p_description)
    {
        m_productId = p_productId;
        m_price = p_price;
        m_currency = p_currency;
        m_content = p_content;
        m_title = p_title;
        m_description = p_description;
    }

    public string ProductId
    {
        get { return m_productId; }
    }

    public string Price
    {
        get { return m_price; }
    }

    public string Currency
    {
        get { return m_currency; }
    }

    /// <summary>
    /// The address of the avatar image, which is also what the player's Avatar is set to.
    /// </summary>
    public string AvatarString
    {
        get { return m_content; }
    }

    public string Title
    {
        get { return m_title; }
    }

    public string Description
    {
        get { return m_description; }
    }
}
