using UnityEngine;

/// <summary>
/// The shop's VIP page, with a window explaining the memberships. The top bar's back key closes
/// that window before the shop.
/// </summary>
public class VIPShop : MonoBehaviour
{
    #region Fields
    public static VIPShop instance;

    public GameObject infoWindow;
    #endregion

    #region Life cycle
    private void Awake()
    {
        instance = this;
        infoWindow.SetActive(false);
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
    #endregion

    #region Public methods
    public void OnClickInfo()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        infoWindow.SetActive(true);
    }

    public void OnClickCloseInfo()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        infoWindow.SetActive(false);
    }
    #endregion
}
