using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class AssetBundledButton : MonoBehaviour {

	[SerializeField] GameObject m_downloadGameObject;

	[SerializeField] Image m_downloadProgressImage;
	[SerializeField] Text m_progressText;

	// list of images and textsb
	[SerializeField] Image[] m_images;
	[SerializeField] CanvasGroup[] m_canvasGroups;

	// asstebundlename
	[SerializeField] string m_assetBundleName;

	//use to the desire action after click
	[SerializeField] UnityEvent m_callback;


	/// <summary>
	/// Both colours are opaque white, so SetInteractable leaves image colours unchanged and only
	/// the Button state changes.
	/// </summary>
	Color DISABLED_COLOR = new Color(1,1,1,1);
	Color ENABLED_COLOR  = new Color(1,1,1,1);

	public void OnTapButton()
	{		
		// if item is cached then do the callback
		if (MonoManager<AssetBundleMngr>.Instance.IsCached(m_assetBundleName))
		{
			// Set before invoking, so the callback can read which bundle was tapped.
			AssetBundleMngr.s_assetBundleName = m_assetBundleName;
			if(m_callback != null)
				m_callback.Invoke();
		}
		// if item is not cache meaning haven't been downloaded yet hten start downloading
		else 
			MonoManager<AssetBundleMngr>.Instance.DownloadLevel(m_assetBundleName, this);
	}

	// lock the button if downloading so user won't be able to tap until it finished downloading
	public void SetDLLock(bool p_bool )
	{
		// A missing download object makes this a no-op.
		if(!m_downloadGameObject)
			return;
		
		if(p_bool)
			m_downloadGameObject.SetActive(true);
		else
			m_downloadGameObject.gameObject.SetActive(false);
	}

	public void SetInteractable(bool p_value)
	{
		// Requires a Button on the same GameObject.
		GetComponent<Button>().interactable = p_value;

		for(int i = 0; i < m_images.Length; i++)
		{	if(p_value)
			m_images[i].color = ENABLED_COLOR;
		else
			m_images[i].color = DISABLED_COLOR;
		}
	}

	public float ProgressBar
	{
		set{
			m_downloadProgressImage.fillAmount = value;
			// Expects a fraction from 0 to 1. "P0" shows it as a whole percent, so 0.456 shows as
			// 46 percent.
			m_progressText.text = value.ToString("P0");
		}
	}
}
