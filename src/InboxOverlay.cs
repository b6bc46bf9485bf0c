using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The inbox, in two tabs sharing one scrolling list (Holder): the gifts to accept, which
/// AcceptGifts loads and claims, and the friends to invite, which FriendsOverlay loads. The tab
/// buttons carry badges with the unclaimed gift and unread news counts.
/// </summary>
public class InboxOverlay : BaseBundledOverlay<InboxOverlay>
{
    #region Fields
    /// <summary>
    /// Height of a row of the list, and the padding below the last row.
    /// </summary>
    private const float ITEM_HEIGHT = 100f;
    private const float HOLDER_PADDING = 50f;

    public AcceptGifts m_acceptGifts;
    [SerializeField] private FriendsOverlay m_inviteFriends;

    /// <summary>
    /// Content of the list; the rows of the current tab are its children.
    /// </summary>
    public RectTransform Holder;
    [SerializeField] private ScrollRect m_scrollRect;

    /// <summary>
    /// Spinner shown while a tab loads its rows.
    /// </summary>
    public Image Loading;

    [SerializeField] private GameObject m_footer;
    [SerializeField] private GameObject m_acceptPanel;
    [SerializeField] private GameObject m_emptyAccept;

    [SerializeField] private GameObject m_giftsNotif;
    [SerializeField] private Text m_txtGiftsNotif;
    [SerializeField] private GameObject m_newsNotif;
    [SerializeField] private Text m_txtNewsNotif;

    /// <summary>
    /// The tab on show. Rows that arrive for another tab are dropped.
    /// </summary>
    public InboxEnum currentEnum;
    #endregion

    #region Public methods
    /// <summary>
    /// Opens on the accept tab, with the badges from the counts the top bar last stored.
    /// </summary>
    public override void Open()
    {
        base.Open();
        UpdateGiftsNotif(PlayerPrefs.GetInt("giftsCounter"));
        UpdateNewsNotif(PlayerPrefs.GetInt("newsCounter"));
        ShowAcceptTab();
    }

    public void OnClickAcceptTab()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        ShowAcceptTab();
    }

    public void OnClickInviteTab()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        currentEnum = InboxEnum.INVITE_TAB;
        StartLoading();
        HideAccept();
        m_inviteFriends.LoadInviteFriend();
    }

    public void OnClickClose()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        Close();
    }

    /// <summary>
    /// Removes every row of the list.
    /// </summary>
    public void ClearItems()
    {
        foreach (Transform child in Holder)
        {
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Sizes the list for p_count rows: 3 rows give 350.
    /// </summary>
    public void AdjustHolder(int p_count)
    {
        Holder.sizeDelta = new Vector2(Holder.sizeDelta.x, GetListHeight(p_count));
    }

    /// <summary>
    /// The list scrolls only when p_count rows are taller than its view.
    /// </summary>
    public void EnableScrollRect(int p_count)
    {
        RectTransform view = (RectTransform)m_scrollRect.transform;
        m_scrollRect.enabled = GetListHeight(p_count) > view.rect.height;
    }

    /// <summary>
    /// p_off true hides the footer under the list, false shows it.
    /// </summary>
    public void FooterOff(bool p_off)
    {
        m_footer.SetActive(!p_off);
    }

    public void OffLoading()
    {
        Loading.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the accept tab's list and claim buttons.
    /// </summary>
    public void ShowAccept()
    {
        m_acceptPanel.SetActive(true);
    }

    /// <summary>
    /// Hides the accept tab's list, while the claim results show or another tab is on.
    /// </summary>
    public void HideAccept()
    {
        m_acceptPanel.SetActive(false);
    }

    /// <summary>
    /// Tells the player there are no gifts to accept.
    /// </summary>
    public void ShowEmptyAccept()
    {
        m_emptyAccept.SetActive(true);
    }

    /// <summary>
    /// The badge shows p_count unclaimed gifts, and hides at 0 or below.
    /// </summary>
    public void UpdateGiftsNotif(int p_count)
    {
        m_giftsNotif.SetActive(p_count > 0);
        m_txtGiftsNotif.text = p_count.ToString();
    }

    /// <summary>
    /// The badge shows p_count unread news, and hides at 0 or below.
    /// </summary>
    public void UpdateNewsNotif(int p_count)
    {
        m_newsNotif.SetActive(p_count > 0);
        m_txtNewsNotif.text = p_count.ToString();
    }
    #endregion

    #region Private methods
    private void ShowAcceptTab()
    {
        currentEnum = InboxEnum.ACCEPT_TAB;
        StartLoading();
        ShowAccept();
        m_acceptGifts.GetGifts();
    }

    private void StartLoading()
    {
        ClearItems();
        AdjustHolder(0);
        m_emptyAccept.SetActive(false);
        Loading.gameObject.SetActive(true);
        FooterOff(false);
    }

    private float GetListHeight(int p_count)
    {
        return p_count * ITEM_HEIGHT + HOLDER_PADDING;
    }
    #endregion
}
