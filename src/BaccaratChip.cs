/*
 * Sets up a selectable betting chip whose look and value depend on a chip ID. AssignChip picks the
 * sprites by ID. It reads the chip's value and exp amount from the Constants tables, using the
 * player's location as the row and the ID as the column, then shows the value as text. The enabled
 * property and the two colour methods change only how the Toggle looks when it is disabled;
 * DisableChip also switches the Toggle off. OnActivate enlarges or restores the value text.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BaccaratChip : MonoBehaviour
{
    public int ChipID;
    [SerializeField]
    Text textValue;
    [SerializeField]
    Image chipImage;
    [SerializeField]
    Image highLightImage;
    public ulong chipValue;
    public long m_expValue;

    private bool m_enabled = true;

    public bool enabled
    {
        get { return m_enabled; }
        // The Enable or Disable step runs before m_enabled is stored, and it runs even when the
        // value has not changed.
        set
        {
            if (value)
            {
                EnableChip();
            }
            else
            {
                DisableChip();
            }
            m_enabled = value;
        }
    }

    public void AssignChip(int p_chipID, bool p_showValue)
    {
        ChipID = p_chipID;
        chipImage.sprite = MonoManager<SpriteStorage>.Instance.chips[ChipID];
        highLightImage.sprite = MonoManager<SpriteStorage>.Instance.chips[ChipID];

        chipValue = Constants.baccaratDen[(int)Profile.GetLocation(), ChipID];
        m_expValue = Constants.baccaratExp[(int)Profile.GetLocation(), ChipID];

        textValue.text = Tools.ConvertChips(chipValue);
        textValue.gameObject.SetActive(p_showValue);
    }

    public void DisableChip()
    {
        Toggle chip = GetComponent<Toggle>();
        chip.isOn = false;
        ColorBlock cb = chip.colors;
        // A grey, slightly transparent tint is used when the Toggle is not interactable; this code
        // does not change interactable itself.
        cb.disabledColor = new Color(0.4f, 0.4f, 0.4f, 0.8f);
        chip.colors = cb;
    }

    public void EnableChip()
    {
        Toggle chip = GetComponent<Toggle>();
        ColorBlock cb = chip.colors;
        cb.disabledColor = Color.white;
        chip.colors = cb;
    }

    public void OnActivate(bool isOn)
    {
        RectTransform textRect = textValue.GetComponent<RectTransform>();
        // When on, the text box grows 6 units on every side and the font goes from 48 to 60; when
        // off, both return to their base values.
        if (isOn)
        {
            textRect.offsetMin = new Vector2(-6, -6);
            textRect.offsetMax = new Vector2(6, 6);
            textValue.fontSize = 60;
        }
        else
        {
            textRect.offsetMin = new Vector2(0, 0);
            textRect.offsetMax = new Vector2(0, 0);
            textValue.fontSize = 48;
        }
    }
}
