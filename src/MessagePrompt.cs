/*
 * Sets the prompt's message text. SetString changes only the text, Show forces size 72 and shows
 * the prompt, and ShowWithSize uses the size it is given.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessagePrompt : MonoBehaviour
{
    [SerializeField]
    private Text text = null;

   public void SetString(string message)
    {
        text.text = message;
    }

   public void Show(string message)
	{
		text.text = message;
        text.fontSize = 72;
        Debug.LogWarning(text.fontSize);
        gameObject.SetActive(true);
    }

    public void ShowWithSize(string message, int textSize)
    {
        text.text = message;
        text.fontSize = textSize;
        gameObject.SetActive(true);
    }
}
