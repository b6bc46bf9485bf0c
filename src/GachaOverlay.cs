/*
 * Opens a BRONZE, SILVER or GOLD briefcase, resolves three prizes and then reveals them one panel
 * at a time. OpenGatcha resets the panels, picks the box and title sprites for the type and calls
 * ResolveGachaPrize. In the normal path, slot 0 gets furniture or diamonds, slot 1 a collectible
 * or diamonds and slot 2 coins, each credited as it is rolled. The rigged path instead fills the
 * slots with a Modern sofa, a random table and a random curtain. BindData stores each slot's name
 * and description for later display. ShowPrize and NextPrize then step currentPrizePanel from 1 to
 * 3, and index 4, also reached by Skip, shows the summary.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using System.Collections;
using System.Collections.Generic;

public class GachaOverlay : BaseBundledOverlay<GachaOverlay>
{

    /// <summary>
    /// Box objects indexed by GatchaType. ResetObjects hides all of them, and ResolveGachaPrize
    /// shows the one for the current type.
    /// </summary>
    [SerializeField]
	private GameObject[] m_boxesObj;
    /// <summary>
    /// Prize panels shown by ShowPrize. Entries 0 to 2 reveal the three slots one at a time, and
    /// entry 3 is the summary reached with index 4.
    /// </summary>
    [SerializeField]
	private GameObject[] m_prizesObj;
    [SerializeField]
    private Image[] m_prizesImage;

    [SerializeField]
	private Sprite[] m_boxImage;
    [SerializeField]
	private Sprite[] m_titleImage;
    /// <summary>
    /// Per-slot prize names, filled by BindData and shown by DelayDetails: slot 0 is furniture, 1
    /// is the collectible and 2 is coins. The inspector array needs at least three entries.
    /// </summary>
    [SerializeField]
	private string[] m_title;
    [SerializeField]
	private string[] m_description;

    /// <summary>
    /// Coin prize table read only by ResolveCoinPrize. BRONZE and SILVER reach indices 0 to 6,
    /// while GOLD reaches 2 to 8 because of its +2 shift.
    /// </summary>
    private ulong[] m_baseCoins = new ulong[] { 50000, 100000, 150000, 200000, 300000, 500000, 1000000, 3000000, 5000000 };

    [SerializeField]
    private Text m_nameText;
    [SerializeField]
    private Text m_descriptionText;
    [SerializeField]
    private Sprite m_coinSprite;
    [SerializeField]
    private Sprite m_diamondSprite;

    [SerializeField]
    private GameObject m_againButton;
    [SerializeField]
    private GameObject m_nextButton;
    [SerializeField]
    private GameObject m_skipButton;

    [SerializeField]
    private GameObject m_textHandler;

    [SerializeField]
    private Text m_coinText;
    [SerializeField]
    private Text m_materialText;
    [SerializeField]
    private Text m_collectionText;

    [SerializeField]
    private Image m_box;
    [SerializeField]
    private Image m_titleImg;
    
    [SerializeField]
    private Image m_coin;
    [SerializeField]
    private Image m_material;
    [SerializeField]
    private Image m_collection;

    private GatchaType m_currentGatchaType;
    private long coinPrize;
    private int materialCount;
    /// <summary>
    /// One-based index of the prize panel on screen. It is 0 right after opening and 4 for the
    /// summary.
    /// </summary>
    private int currentPrizePanel = 0;

    private System.Action repeatCallback = null;
    private System.Action m_closeCallback = null;

    public GameObject[] PrizesObject
    {
        get { return m_prizesObj;  }
    }

    public void OpenGatcha(GatchaType p_type, System.Action p_againCallback = null, System.Action p_closeCallback = null, bool p_isRigged = false)
    {
        // An already visible overlay is switched off first, so Open always starts from an inactive
        // object.
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
        Open();
        m_skipButton.SetActive(true);

        // The callback is replaced on every open. A null argument therefore clears the one from a
        // previous open, and OpenAgain then does nothing.
        if(p_againCallback != null)
        {
            repeatCallback = p_againCallback;
        }
        else
        {
            repeatCallback = null;
        }
        
        m_closeCallback = p_closeCallback;

        ResetObjects();
        m_nextButton.SetActive(false);
        m_textHandler.SetActive(false);

        m_currentGatchaType = p_type;

        // The GatchaType value indexes the box sprites, the title sprites and later m_boxesObj, so
        // all three arrays must follow the enum order.
        m_box.sprite = m_boxImage[(int)p_type];
        m_titleImg.sprite = m_titleImage[(int)p_type];

        coinPrize = 0;
        // Reset to 0 so that the first NextPrize tap shows panel 1.
        currentPrizePanel = 0;

        ResolveGachaPrize(p_isRigged);
    }

    public override void Close()
    {
        PlayerPrefs.SetString("MysteryGiftLevelIdle", "false");

        MonoManager<CollectiblesManager>.Instance.CollectionCompleteCheck();

        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        base.Close();

        // The close callback runs after base.Close and is cleared after one call, so it fires once
        // per open.
        if(m_closeCallback != null)
        {
            m_closeCallback();
            m_closeCallback = null;
        }
    }

    public void OpenAgain()
    {
        // repeatCallback is not cleared here, so every tap on the again button calls it.
        if(repeatCallback != null)
        {
            Debug.LogError("OPEN AGAIN");
            repeatCallback();
        }
    }

    private void ResetObjects()
    {
        for (int i = 0; i < m_boxesObj.Length; ++i)
        {
            m_boxesObj[i].SetActive(false);
        }
        for (int i = 0; i < m_prizesObj.Length; ++i)
        {
            m_prizesObj[i].SetActive(false);
        }
    }

    private void ResolveGachaPrize(bool p_isRigged = false)
    {
        if (p_isRigged)
        {
            // With the skip button hidden, the player steps through each panel with NextPrize.
            m_skipButton.SetActive(false);

            //Furniture
            m_material.sprite = BundledManager<DesignHomeManager>.Instance.GetFurnitureIcon(FurnitureType.Modern, FurnitureClass.Sofa);
            m_materialText.text = "1";
            m_prizesImage[0].sprite = BundledManager<DesignHomeManager>.Instance.GetFurnitureIcon(FurnitureType.Modern, FurnitureClass.Sofa);
            BindData(
                BundledManager<DesignHomeManager>.Instance.GetFurnitureFullName(FurnitureType.Modern, FurnitureClass.Sofa),
                BundledManager<DesignHomeManager>.Instance.GetFurnitureDescription(FurnitureType.Modern, FurnitureClass.Sofa),
                0);

            // Slot 1: a table
            int tableType = Random.Range(0, 5);
            // Integer Random.Range excludes its upper bound, so tableType is 0 to 4 and is cast
            // straight to FurnitureType. The curtain below is drawn the same way.
            m_collection.sprite = BundledManager<DesignHomeManager>.Instance.GetFurnitureIcon((FurnitureType)tableType, FurnitureClass.Table);
            m_collectionText.text = "1";
            BundledManager<DesignHomeManager>.Instance.AddFurniture((FurnitureType)tableType, FurnitureClass.Table);
            m_prizesImage[1].sprite = BundledManager<DesignHomeManager>.Instance.GetFurnitureIcon((FurnitureType)tableType, FurnitureClass.Table);
            BindData(
                BundledManager<DesignHomeManager>.Instance.GetFurnitureFullName((FurnitureType)tableType, FurnitureClass.Table),
                BundledManager<DesignHomeManager>.Instance.GetFurnitureDescription((FurnitureType)tableType, FurnitureClass.Table),
                1);

            // Slot 2: a curtain
            int curtainType = Random.Range(0, 5);
            m_coin.sprite = BundledManager<DesignHomeManager>.Instance.GetFurnitureIcon((FurnitureType)curtainType, FurnitureClass.Curtain);
            m_coinText.text = "1";
            BundledManager<DesignHomeManager>.Instance.AddFurniture((FurnitureType)curtainType, FurnitureClass.Curtain);
            m_prizesImage[2].sprite = BundledManager<DesignHomeManager>.Instance.GetFurnitureIcon((FurnitureType)curtainType, FurnitureClass.Curtain);
            BindData(
                BundledManager<DesignHomeManager>.Instance.GetFurnitureFullName((FurnitureType)curtainType, FurnitureClass.Curtain),
                BundledManager<DesignHomeManager>.Instance.GetFurnitureDescription((FurnitureType)curtainType, FurnitureClass.Curtain),
                2);
        }
        else
        {
            // Each call writes a fixed slot whatever the order: furniture or diamonds to 0, coins
            // to 2, and a collectible or diamonds to 1.
            AddFurnitureOrPoints();
            AddCoins();
            AddCollectionOrPoints();
        }

       
        // The box for this type is shown only after all slots are filled.
        m_boxesObj[(int)m_currentGatchaType].SetActive(true);
    }

    private void AddCoins()
    {
        ResolveCoinPrize();
        m_coin.sprite = m_coinSprite;
        // coinPrize is only ever 0 or a table value, so the cast to ulong never sees a negative
        // number.
        m_coinText.text = Tools.ConvertChips((ulong)coinPrize);

        // Add Coins
        MonoManager<PlayerDataManager>.Instance.AddPlayerCoins((ulong)coinPrize, "Gacha");

        m_prizesImage[2].sprite = m_coinSprite;
        // N0 adds group separators; for example, 150000 becomes "150,000 coins" under a culture
        // that groups digits with commas.
        BindData(coinPrize.ToString("N0") + " coins", "A stack of coins.", 2);
    }

    private void AddFurnitureOrPoints()
    {
        // chance runs from 0 to 1000 (1001 values), and each threshold below is a cumulative upper
        // bound. With BRONZE, chance 300 fails <= 264 and passes <= 352, giving type 3.
        int chance = Random.Range(0, 1001);
        int furnitureType = 0;
        int itemCount = 1;

        int diamondAmount = 1;

        switch (m_currentGatchaType)
        {
            // BRONZE gives types 0 to 3 about 88 values each, type 4 48 values (353 to 400), type
            // 5 420 values and type 6 180 values.
            case GatchaType.BRONZE:
                if (chance <= 88)
                {
                    furnitureType = 0;
                }
                else if (chance <= 176)
                {
                    furnitureType = 1;
                }
                else if (chance <= 264)
                {
                    furnitureType = 2;
                }
                else if (chance <= 352)
                {
                    furnitureType = 3;
                }
                else if (chance <= 400)
                {
                    furnitureType = 4;
                }
                else if (chance <= 820)
                {
                    furnitureType = 5;
                }
                else
                {
                    furnitureType = 6;
                }
                break;
            // SILVER doubles the share of types 0 to 3 to about 176 values each, gives type 4 96
            // values, type 5 140 values and type 6 only 60 values.
            case GatchaType.SILVER:
                if (chance <= 176)
                {
                    furnitureType = 0;
                }
                else if (chance <= 352)
                {
                    furnitureType = 1;
                }
                else if (chance <= 528)
                {
                    furnitureType = 2;
                }
                else if (chance <= 704)
                {
                    furnitureType = 3;
                }
                else if (chance <= 800)
                {
                    furnitureType = 4;
                }
                else if (chance <= 940)
                {
                    furnitureType = 5;
                }
                else
                {
                    furnitureType = 6;
                }
                break;
            case GatchaType.GOLD:
                // With theme "none", GOLD only yields types 0 to 4 and so always gives furniture.
                // With a theme set, 951 to 1000 yields type 5, the themed furniture.
                if (RemoteSettingsManager.FurnitureTheme == "none")
                {
                    if (chance <= 220)
                    {
                        furnitureType = 0;
                    }
                    else if (chance <= 440)
                    {
                        furnitureType = 1;
                    }
                    else if (chance <= 660)
                    {
                        furnitureType = 2;
                    }
                    else if (chance <= 880)
                    {
                        furnitureType = 3;
                    }
                    else
                    {
                        furnitureType = 4;
                    }
                } else
                {
                    if (chance <= 210)
                    {
                        furnitureType = 0;
                    }
                    else if (chance <= 420)
                    {
                        furnitureType = 1;
                    }
                    else if (chance <= 630)
                    {
                        furnitureType = 2;
                    }
                    else if (chance <= 840)
                    {
                        furnitureType = 3;
                    }
                    else if (chance <= 950)
                    {
                        furnitureType = 4;
                    }
                    else
                    {
                        furnitureType = 5;
                    }
                }
                break;
        }

        // && binds tighter than ||, so this reads furnitureType <= 4 || (furnitureType == 5 &&
        // GOLD). BRONZE and SILVER types 5 and 6 fall through to the diamond branch.
        if (furnitureType <= 4 || furnitureType == 5 && m_currentGatchaType == GatchaType.GOLD)
        {
            int furnitureClass = 0;
            if (MonoManager<PlayerDataManager>.Instance.Level < 5)
            {
                furnitureClass = (int)BundledManager<DesignHomeManager>.Instance.GetRandomFurnitureClassRig();
            }
            else
            {
                furnitureClass = (int)BundledManager<DesignHomeManager>.Instance.GetRandomFurnitureClass();
            }

            if(furnitureType == 5) 
            {
                // Type 5 is replaced by the FurnitureType named by the remote theme string.
                // Enum.Parse throws if that string names no member.
                furnitureType = (int)System.Enum.Parse(typeof(FurnitureType), RemoteSettingsManager.FurnitureTheme);
            }

            m_material.sprite = BundledManager<DesignHomeManager>.Instance.GetFurnitureIcon((FurnitureType)furnitureType, (FurnitureClass)furnitureClass);
            m_materialText.text = itemCount + "";
            // itemCount stays 1, so exactly one piece is added and shown.
            BundledManager<DesignHomeManager>.Instance.AddFurniture((FurnitureType)furnitureType, (FurnitureClass)furnitureClass, itemCount);
            m_prizesImage[0].sprite = BundledManager<DesignHomeManager>.Instance.GetFurnitureIcon((FurnitureType)furnitureType, (FurnitureClass)furnitureClass);
            BindData(
                BundledManager<DesignHomeManager>.Instance.GetFurnitureFullName((FurnitureType)furnitureType, (FurnitureClass)furnitureClass),
                BundledManager<DesignHomeManager>.Instance.GetFurnitureDescription((FurnitureType)furnitureType, (FurnitureClass)furnitureClass),
                0);

            Dictionary<string, string> properties = new Dictionary<string, string>();
            properties.Add("Type", "" + (FurnitureType)furnitureType);
            properties.Add("Class", "" + (FurnitureClass)furnitureClass);
            // The analytics event carries the furniture type and class as enum names.
            AppsFlyer.trackRichEvent("BriefcaseFurniture", properties);
        }
        else // add points
        {
            if (furnitureType == 5)
            {
                // Type 5 gives 1 diamond and type 6 gives 5.
                diamondAmount = 1;
            }
            else
            {
                diamondAmount = 5;
            }

            m_material.sprite = m_diamondSprite;
            m_materialText.text = diamondAmount + "";
            MonoManager<PlayerDataManager>.Instance.AddPlayerDiamonds(diamondAmount);
            m_prizesImage[0].sprite = m_diamondSprite;

            string word = diamondAmount + " diamond";
            if(diamondAmount > 1)
            {
                // Only amounts above one get an s: "1 diamond", "5 diamonds".
                word += "s";
            }
            BindData(word, "Used to unlock new machines or purchase briefcases.", 0);
        }
    }
    private void AddCollectionOrPoints()
    {
        // This uses the same cumulative scheme over 0 to 1000. Types 0 to 2 give a collectible and
        // types 3 to 7 give diamonds. GOLD only reaches types 0 to 2, so it always gives a
        // collectible. BRONZE at chance 550 passes <= 700 and gives type 3, which is one diamond.
        int chance = Random.Range(0, 1001);
        int collectiblesType = 0;
        int collectiblesUid = 0;

        int itemCount = 1;
        int diamondAmount = 1;

        switch (m_currentGatchaType)
        {
            case GatchaType.BRONZE:
                if (chance <= 200)
                {
                    collectiblesType = 0;
                }
                else if (chance <= 340)
                {
                    collectiblesType = 1;
                }
                else if (chance <= 400)
                {
                    collectiblesType = 2;
                }
                else if (chance <= 700)
                {
                    collectiblesType = 3;
                }
                else if (chance <= 820)
                {
                    collectiblesType = 4;
                }
                else if (chance <= 880)
                {
                    collectiblesType = 5;
                }
                else if (chance <= 940)
                {
                    collectiblesType = 6;
                }
                else
                {
                    collectiblesType = 7;
                }
                break;
            case GatchaType.SILVER:
                if (chance <= 320)
                {
                    collectiblesType = 0;
                }
                else if (chance <= 560)
                {
                    collectiblesType = 1;
                }
                else if (chance <= 800)
                {
                    collectiblesType = 2;
                }
                else if (chance <= 900)
                {
                    collectiblesType = 3;
                }
                else if (chance <= 950)
                {
                    collectiblesType = 4;
                }
                else if (chance <= 980)
                {
                    collectiblesType = 5;
                }
                else if (chance <= 990)
                {
                    collectiblesType = 6;
                }
                else
                {
                    collectiblesType = 7;
                }
                break;
            case GatchaType.GOLD:
                if (chance <= 200)
                {
                    collectiblesType = 0;
                }
                else if (chance <= 600)
                {
                    collectiblesType = 1;
                }
                else
                {
                    collectiblesType = 2;
                }
                break;
        }

        if (collectiblesType <= 2)
        {
            // Each tier maps to a set of CollectiblesType values. Type 0 draws 0 to 2 with 2 moved
            // to 3, giving {0, 1, 3}. Type 1 draws 3 to 5 with 3 moved to 2, giving {2, 4, 5}.
            // Type 2 draws 6 to 9.
            if (collectiblesType == 0)
            {
                collectiblesUid = Random.Range(0, 3);
                if (collectiblesUid == 2)
                {
                    collectiblesUid = 3;
                }
            }
            else if (collectiblesType == 1)
            {
                collectiblesUid = Random.Range(3, 6);
                if(collectiblesUid == 3)
                {
                    collectiblesUid = 2;
                }
            }
            else
            {
                collectiblesUid = Random.Range(6, 10);
            }
            // itemIndex runs from 0 to ITEMS_PER_COLLECTION - 1 and picks one item inside the
            // chosen collection.
            int itemIndex = Random.Range(0, CollectiblesManager.ITEMS_PER_COLLECTION);
            CollectiblesType type = (CollectiblesType)(collectiblesUid);
            m_collection.sprite = MonoManager<CollectiblesManager>.Instance.GetCollectionIcons(type, itemIndex);
            m_collectionText.text = itemCount + "";
            MonoManager<CollectiblesManager>.Instance.AddCollectible(type, itemIndex, itemCount);
            m_prizesImage[1].sprite = MonoManager<CollectiblesManager>.Instance.GetCollectionIcons(type, itemIndex);
            BindData(
                MonoManager<CollectiblesManager>.Instance.GetCollectionNames(type, itemIndex),
                MonoManager<CollectiblesManager>.Instance.GetCollectionDescriptions(type, itemIndex),
                1);
        }
        else
        {
            // Diamond types 3 to 7 map in order to 1 to 5 diamonds.
            if (collectiblesType == 3)
            {
                diamondAmount = 1;
            }
            else if (collectiblesType == 4)
            {
                diamondAmount = 2;
            }
            else if (collectiblesType == 5)
            {
                diamondAmount = 3;
            }
            else if (collectiblesType == 6)
            {
                diamondAmount = 4;
            }
            else
            {
                diamondAmount = 5;
            }

            m_collection.sprite = m_diamondSprite;
            m_collectionText.text = diamondAmount + "";
            MonoManager<PlayerDataManager>.Instance.AddPlayerDiamonds(diamondAmount);
            m_prizesImage[1].sprite = m_diamondSprite;
            string word = diamondAmount + " diamond";
            if (diamondAmount > 1)
            {
                word += "s";
            }
            BindData(word, "Used to unlock new machines or purchase briefcases.", 1);
        }
    }

    private void BindData(string p_name, string p_description, int p_index)
    {
        // Names are stored upper-cased. p_index must fall inside the inspector arrays m_title and
        // m_description.
        m_title[p_index] = p_name.ToUpper();
        m_description[p_index] = p_description;
    }

    private void ResolveCoinPrize()
    {
        coinPrize = 0;

        // chance from 0 to 1000 picks a table index through cumulative thresholds. GOLD adds 2
        // afterwards: chance 550 gives index 2, which becomes 4, so 300000 coins. BRONZE at chance
        // 550 gives index 0, so 50000 coins.
        int chance = Random.Range(0, 1001);
        int multipleIndex = 0;

        switch (m_currentGatchaType)
        {
            case GatchaType.BRONZE:
                if (chance <= 800)
                {
                    multipleIndex = 0;
                }
                else if (chance <= 850)
                {
                    multipleIndex = 1;
                }
                else if (chance <= 900)
                {
                    multipleIndex = 2;
                }
                else if (chance <= 950)
                {
                    multipleIndex = 3;
                }
                else if (chance <= 980)
                {
                    multipleIndex = 4;
                }
                else if (chance <= 990)
                {
                    multipleIndex = 5;
                }
                else
                {
                    multipleIndex = 6;
                }
                break;
            case GatchaType.SILVER:
                if (chance <= 400)
                {
                    multipleIndex = 0;
                }
                else if (chance <= 600)
                {
                    multipleIndex = 1;
                }
                else if (chance <= 700)
                {
                    multipleIndex = 2;
                }
                else if (chance <= 800)
                {
                    multipleIndex = 3;
                }
                else if (chance <= 900)
                {
                    multipleIndex = 4;
                }
                else if (chance <= 950)
                {
                    multipleIndex = 5;
                }
                else
                {
                    multipleIndex = 6;
                }
                break;
            case GatchaType.GOLD:
                if (chance <= 300)
                {
                    multipleIndex = 0;
                }
                else if (chance <= 500)
                {
                    multipleIndex = 1;
                }
                else if (chance <= 600)
                {
                    multipleIndex = 2;
                }
                else if (chance <= 700)
                {
                    multipleIndex = 3;
                }
                else if (chance <= 800)
                {
                    multipleIndex = 4;
                }
                else if (chance <= 900)
                {
                    multipleIndex = 5;
                }
                else
                {
                    multipleIndex = 6;
                }

                multipleIndex += 2;
                break;
        }
        
        coinPrize = (long)m_baseCoins[multipleIndex];
    }

    public void ShowPrize(int p_index = 0)
    {
        currentPrizePanel = p_index;

        // Index 4 is the summary. It hides the boxes, buttons and text and shows the last panel,
        // m_prizesObj[3], without starting a coroutine.
        if (p_index == 4)
        {
            ResetObjects();
            m_nextButton.SetActive(false);
            m_skipButton.SetActive(false);
            m_prizesObj[p_index - 1].SetActive(true);
            m_textHandler.SetActive(false);
            return;
        }


        for (int i = 0; i < m_prizesObj.Length; ++i)
        {
            m_prizesObj[i].SetActive(false);
        }
        // p_index is one-based here, so panel 1 is m_prizesObj[0].
        m_prizesObj[p_index - 1].SetActive(true);

        // Stopping any running DelayDetails keeps a delay from an earlier panel from writing its
        // text or showing Next over this one.
        StopAllCoroutines();
        StartCoroutine(DelayDetails(p_index));
    }

    /// <summary>
    /// Reveals the slot text 0.7 s after the panel appears and the Next button 0.2 s after that.
    /// p_index - 1 maps panel 1 to slot 0, so the panels run furniture, collectible, coins.
    /// </summary>
    private IEnumerator DelayDetails(int p_index)
    {
        m_textHandler.SetActive(false);
        m_nextButton.SetActive(false);
        yield return new WaitForSeconds(.7f);
        m_textHandler.SetActive(true);
        m_nameText.text = m_title[p_index - 1];
        m_descriptionText.text = m_description[p_index - 1];
        yield return new WaitForSeconds(.2f);
        m_nextButton.SetActive(true);
    }

    public void NextPrize()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        // From panel 3 this reaches 4, the summary.
        currentPrizePanel++;
        ShowPrize(currentPrizePanel);
    }

    public void Skip()
    {
        // Jumps straight to the summary from any panel and cancels any pending text reveal.
        StopAllCoroutines();
        ShowPrize(4);
    }
}
