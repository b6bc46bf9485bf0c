/*
 * Holds inspector references for one VIP tier row: an image plus texts for points, chip bonus,
 * experience bonus, gift box and pass.
 */
using UnityEngine;
using UnityEngine.UI;

public class VIPItem : MonoBehaviour
{
    [SerializeField]
    private Image vipImage;
    [SerializeField]
    private Text vipPoints;
    [SerializeField]
    private Text chipsBonus;
    [SerializeField]
    private Text expBonus;
    [SerializeField]
    private Text giftBox;
    [SerializeField]
    private Text vipPass;

    public void Init(int p_vipLevel)
    {
    }
}
