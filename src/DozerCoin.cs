using UnityEngine;

/// <summary>
/// A coin on the dozer table: its kind and, for a prize coin, the prize it carries. It is listed
/// in GameManager.CoinsList while it is in play.
/// </summary>
public class DozerCoin : MonoBehaviour
{
    public int coinType;
    public PrizeType prizeType;
    public PrizeSubType prizeSubType;

    private void Start()
    {
        // A coin the table came with is listed already.
        if (!GameManager.Instance.CoinsList.Contains(this))
        {
            GameManager.Instance.CoinsList.Add(this);
        }
    }

    private void OnDestroy()
    {
        if (GameManager.Instance != null)
        {
            GameManager.Instance.CoinsList.Remove(this);
        }
    }
}
