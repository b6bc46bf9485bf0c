using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

/// <summary>
/// The player's collections: for each CollectiblesType five items, each held in some count. A
/// collection holding every item can be exchanged for its coin reward, which uses up one of each
/// item. The counts live in PlayerDataManager (Collectibles, saved to the server; and
/// CollectibleCompleted, the exchanges made, saved locally).
/// </summary>
public class CollectiblesManager : MonoManager<CollectiblesManager>
{
    /// <summary>
    /// Items in one collection.
    /// </summary>
    public const int ITEMS_PER_COLLECTION = 5;

    /// <summary>
    /// Coins for exchanging a full collection, by CollectiblesType value. The briefcases give
    /// collections 0, 1 and 3 from the bronze tier, 2, 4 and 5 from the silver tier and 6 to 9 from
    /// the gold tier; rarer collections pay more.
    /// </summary>
    private static readonly ulong[] COLLECTION_REWARDS = new ulong[]
    {
        100000, 100000, 250000, 100000, 250000, 250000, 500000, 500000, 500000, 500000
    };

    private const string ATLAS_PATH = "Sprites/Collectibles/collectibles_atlas";

    private SpriteAtlas m_atlas;

    protected override void Awake()
    {
        base.Awake();
        m_atlas = Resources.Load<SpriteAtlas>(ATLAS_PATH);
    }

    #region Items
    public int GetCollectible(CollectiblesType p_type, int p_index)
    {
        Dictionary<int, int> collection;
        int count;
        if (MonoManager<PlayerDataManager>.Instance.Collectibles.TryGetValue(p_type, out collection)
            && collection.TryGetValue(p_index, out count))
        {
            return count;
        }
        return 0;
    }

    /// <summary>
    /// Adds p_count of item p_index to the collection and saves the collections.
    /// </summary>
    public void AddCollectible(CollectiblesType p_type, int p_index, int p_count)
    {
        Dictionary<CollectiblesType, Dictionary<int, int>> collectibles = MonoManager<PlayerDataManager>.Instance.Collectibles;
        if (!collectibles.ContainsKey(p_type))
        {
            collectibles.Add(p_type, new Dictionary<int, int>());
        }
        collectibles[p_type][p_index] = GetCollectible(p_type, p_index) + p_count;

        MonoManager<PlayerDataManager>.Instance.Collectibles = collectibles;
    }

    /// <summary>
    /// True when every item of the collection is held at least p_count times.
    /// </summary>
    public bool CheckExchangable(CollectiblesType p_type, int p_count)
    {
        for (int i = 0; i < ITEMS_PER_COLLECTION; i++)
        {
            if (GetCollectible(p_type, i) < p_count)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Uses up p_count of every item of the collection. With p_isRewarded false the collection's
    /// coins are paid here; the collection popup passes true as it pays them itself.
    /// </summary>
    public void ExchangeCollectibles(CollectiblesType p_type, int p_count, bool p_isRewarded)
    {
        Dictionary<CollectiblesType, Dictionary<int, int>> collectibles = MonoManager<PlayerDataManager>.Instance.Collectibles;
        if (!collectibles.ContainsKey(p_type))
        {
            collectibles.Add(p_type, new Dictionary<int, int>());
        }
        for (int i = 0; i < ITEMS_PER_COLLECTION; i++)
        {
            collectibles[p_type][i] = Math.Max(0, GetCollectible(p_type, i) - p_count);
        }
        MonoManager<PlayerDataManager>.Instance.Collectibles = collectibles;

        if (!p_isRewarded)
        {
            MonoManager<PlayerDataManager>.Instance.AddPlayerCoins(COLLECTION_REWARDS[(int)p_type] * (ulong)p_count, "Collection Exchange");
            BaseCanvas<TopBarHUD>.Instance.UpdateCoins();
        }
    }
    #endregion

    #region Completed collections
    public int GetCollectionCompleted(CollectiblesType p_type)
    {
        int completed;
        return MonoManager<PlayerDataManager>.Instance.CollectibleCompleted.TryGetValue(p_type, out completed) ? completed : 0;
    }

    /// <summary>
    /// Counts p_count more exchanges of the collection and saves the count.
    /// </summary>
    public void AddCollectionCompleted(CollectiblesType p_type, int p_count)
    {
        Dictionary<CollectiblesType, int> completed = MonoManager<PlayerDataManager>.Instance.CollectibleCompleted;
        completed[p_type] = GetCollectionCompleted(p_type) + p_count;

        MonoManager<PlayerDataManager>.Instance.CollectibleCompleted = completed;
    }

    /// <summary>
    /// Offers the first full collection's reward in the collection popup, which exchanges it when
    /// claimed.
    /// </summary>
    public void CollectionCompleteCheck()
    {
        foreach (CollectiblesType type in Enum.GetValues(typeof(CollectiblesType)))
        {
            if (CheckExchangable(type, 1))
            {
                BaseCanvas<PopUpOverlay>.Instance.OpenCollection(type, COLLECTION_REWARDS[(int)type]);
                return;
            }
        }
    }
    #endregion

    #region Display
    /// <summary>
    /// Sprite "&lt;collection&gt;_&lt;index&gt;" of the collectibles atlas, e.g. "stones_0".
    /// </summary>
    public Sprite GetCollectionIcons(CollectiblesType p_type, int p_index)
    {
        return m_atlas.GetSprite(p_type.ToString().ToLower() + "_" + p_index);
    }

    public string GetCollectionNames(CollectiblesType p_type, int p_index)
    {
        return p_type.ToString() + " #" + (p_index + 1);
    }

    public string GetCollectionDescriptions(CollectiblesType p_type, int p_index)
    {
        return "Item " + (p_index + 1) + " of " + ITEMS_PER_COLLECTION + " of the " + p_type.ToString() + " collection.";
    }
    #endregion
}
