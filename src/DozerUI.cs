/*
 * Holds the Dozer screen's panel toggles and per-round counters. Button handlers show or hide the
 * menu, coin help, coin shop and info panels. OnClickShake and OnClickWall count uses, and
 * OnClickLobby sends those counts with amountWon, amountLost and specialCoins to DeltaDNAManager,
 * then resets them. Opening the info window disables the TopBarHUD buttons and sets GameManager to
 * ViewMenu, and closing it sets Playing again.
 */
using UnityEngine;

public class DozerUI : MonoBehaviour {

    /// <summary>
    /// Assigned in Start, so it is null until this component's Start has run.
    /// </summary>
    public static DozerUI instance;

    public GameObject menuUI;

    public GameObject coinHelpUI;
    public GameObject coinShopUI;
	public GameObject infoWindow;

    public ulong amountWon;
    public ulong amountLost;

    public int specialCoins;
    public int shakeTimes;
    public int wallTimes;

	// Use this for initialization
	void Start () {
        instance = this;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void OnClickLobby()
    {
        Debug.LogError("CLICK LOBBY");

        Camera.main.gameObject.SetActive(true);

        // Reports the round using the coin value from Constants.dozerCoin, indexed by the player's
        // location. It then zeroes all five counters so the next round counts from zero.
        MonoManager<DeltaDNAManager>.Instance.DozerRound("Dozer", Profile.GetLocation().ToString(), Constants.dozerCoin[(int)Profile.GetLocation()], amountWon, amountLost, specialCoins, wallTimes, shakeTimes);
        amountWon = 0;
        amountLost = 0;
        specialCoins = 0;
        wallTimes = 0;
        shakeTimes = 0;
    }

    public void OnClickMenu()
    {
        menuUI.SetActive(true);
    }

    public void OnClickBackMenu()
    {
        menuUI.SetActive(false);
    }

    public void OnClickCoinHelp()
    {
        menuUI.SetActive(false);
        coinHelpUI.SetActive(true);      
    }

    public void OnClickBackCoinHelp()
    {
        menuUI.SetActive(true);
        coinHelpUI.SetActive(false);
    }

    public void OnClickCoinShop()
    {
        coinShopUI.SetActive(true);
    }

    public void OnClickBackCoinShop()
    {
        coinShopUI.SetActive(false);
    }

	public void OpenInfoWindow()
	{
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        infoWindow.SetActive(true);
		BaseCanvas<TopBarHUD>.Instance.EnableButtons(false);
        GameManager.Instance.gameMode = DozerGameMode.ViewMenu;
	}

	public void CloseInfoWindow()
	{
        GameManager.Instance.gameMode = DozerGameMode.Playing;
        BaseCanvas<TopBarHUD>.Instance.EnableButtons(true);
	}

    public void OnClickShake()
    {
        shakeTimes++;
    }

    public void OnClickWall()
    {
        wallTimes++;
    }
}
