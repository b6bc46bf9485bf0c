/*
 * Builds a paged avatar picker with face, flag and cute tabs. Opening the overlay sizes the grid a
 * moment later and opens the helper component for whichever tab toggle is on. BindToItem takes a
 * dictionary of avatars and shows one page of up to eight in the AvatarItem slots. Increment and
 * decrement move a 1-based page counter, recompute the start index and rebind the same dictionary.
 * The arrow buttons are then shown only where another page exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;


public class AvatarOverlay : BaseBundledOverlay<AvatarOverlay> {
	public AvatarType itemType;
	private FaceAvatar faces;
	private CuteAvatar cutes;
	private FlagAvatar flags;
	public AvatarItem[] m_avatarItem;
	public RectTransform loading;
	public Sprite placeholder;

	[SerializeField]
	private Button m_incrementButton;
	[SerializeField]
	private Button m_decrementButton;
	[SerializeField]
	private RectTransform m_mask;
	[SerializeField]
	private GridLayoutGroup m_grid;
	[SerializeField]
	private Toggle m_faceTog;
	[SerializeField]
	private Toggle m_flagTog;
	[SerializeField]
	private Toggle m_cuteTog;
	[SerializeField]
	private Transform m_flagToggle;

	[SerializeField]
	private ConfirmAvatar m_confirmWindow;
	public ConfirmAvatar ConfirmWindow {
		get { return m_confirmWindow; }
	}

	private float m_holderHeight;
	private float m_holderWidth;
	/// <summary>
	/// This is the 1-based page number, so startIndex is (m_currentPanel - 1) * m_maxItem.
	/// </summary>
	public int m_currentPanel = 1;
	/// <summary>
	/// Eight items fit each page, which matches the 4 by 2 cells that AdjustGridLayout sets up.
	/// m_avatarItem needs at least this many slots.
	/// </summary>
	private int m_maxItem = 8;
	private int m_maxPanel = 1;
	public int startIndex = 0;

	public Dictionary<string, AvatarModel> m_avatarModel = new Dictionary<string, AvatarModel> ();
	public Dictionary<string, AvatarModel> m_faceItem = new Dictionary<string, AvatarModel> ();
	public Dictionary<string, AvatarModel> m_flagItem = new Dictionary<string, AvatarModel> ();
	public Dictionary<string, AvatarModel> m_AtoF = new Dictionary<string, AvatarModel> ();
	public Dictionary<string, AvatarModel> m_GtoK = new Dictionary<string, AvatarModel> ();
	public Dictionary<string, AvatarModel> m_LtoP = new Dictionary<string, AvatarModel> ();
	public Dictionary<string, AvatarModel> m_QtoU = new Dictionary<string, AvatarModel> ();
	public Dictionary<string, AvatarModel> m_VtoZ = new Dictionary<string, AvatarModel> ();
	public Dictionary<string, AvatarModel> m_cuteItem = new Dictionary<string, AvatarModel> ();

	protected override void Awake(){
		base.Awake ();
		faces = this.gameObject.GetComponent<FaceAvatar> ();
		cutes = this.gameObject.GetComponent<CuteAvatar> ();
		flags = this.gameObject.GetComponent<FlagAvatar> ();
	}
	public override void Open() {
		base.Open ();
		// Invoke calls the method by name, so the mask size is read 0.1 s after opening rather
		// than straight away.
		this.Invoke ("AdjustGridLayout", 0.1f);
		GetAvatarFromTab ();
	}
	/// <summary>
	/// Only the first toggle found on, checked in the order face, flag, cute, opens its component.
	/// That toggle is made non-interactable so it can't be switched off, and the flag sub-toggles
	/// are shown only on the flag tab. If no toggle is on, only the loading indicator is shown.
	/// </summary>
	public void GetAvatarFromTab(){
		this.loading.gameObject.SetActive(true);
		if (m_faceTog.isOn) {
			m_flagTog.interactable = true;
			m_faceTog.interactable = false;
			m_cuteTog.interactable = true;
			m_flagToggle.gameObject.SetActive (false);
			faces.Open ();

		} else if (m_flagTog.isOn) {
			m_flagTog.interactable = false;
			m_faceTog.interactable = true;
			m_cuteTog.interactable = true;
			m_flagToggle.gameObject.SetActive (true);
			flags.Open ();
		} else if (m_cuteTog.isOn) {
			m_flagTog.interactable = true;
			m_faceTog.interactable = true;
			m_cuteTog.interactable = false;
			m_flagToggle.gameObject.SetActive (false);
			cutes.Open();
		}

	}
	public override void Close() {
		base.Close ();
		this.stopPhoneLoader ();
	}
	public void BindToItem(Dictionary<string, AvatarModel> p_avatar) {
		HideItems ();
		this.loading.gameObject.SetActive (false);
		this.m_avatarModel = p_avatar;
		// The page count includes every entry. For example, 19 entries give ceil(19 / 8) = 3
		// pages, even if the "default" entry is skipped below.
		m_maxPanel = Mathf.CeilToInt((float)m_avatarModel.Count / m_maxItem);
		int index = 0;
		int iterator = 0;
		foreach (KeyValuePair<string, AvatarModel> avatar in m_avatarModel) {	
			Debug.LogError ("Assign:" + avatar.Value.AvatarString);
			// When not logged in to Facebook, the "default" entry is skipped without advancing
			// index, so it takes no place in the paging.
			if (!FB.IsLoggedIn && avatar.Key=="default")
				continue;
			
			// Entries counted from startIndex up to startIndex + 7 fill the slots in order. Page 2
			// binds entries 8 to 15, and the loop stops at the first entry past the page.
			if (index < (startIndex + m_maxItem)) {
				if (index >= startIndex) {
					m_avatarItem [iterator].gameObject.SetActive (true);
					m_avatarItem [iterator].BindData (avatar.Value, itemType);
					iterator++;
				}
			} else {
				break;
			}
			index++;
		}
		PlusMinusToggle ();
	}
	private void HideItems(){
		foreach(AvatarItem item in m_avatarItem){
			item.gameObject.SetActive (false);
		}
	}
	public void UpdateItems(){
		foreach (AvatarItem item in m_avatarItem)
			item.UpdateData();
	}
	public void IncrementPanel() {
		// On the last page this returns without rebinding. DecrementPanel does the same on page 1.
		if (m_currentPanel < m_maxPanel) {
			m_currentPanel = m_currentPanel + 1;
		} else {
			return;
		}
		startIndex = (m_currentPanel - 1) * m_maxItem;
		BindToItem (m_avatarModel);
	}
	public void DecrementPanel() {
		if (m_currentPanel > 1) {
			m_currentPanel = m_currentPanel - 1;
		} else {
			return;
		}
		startIndex = (m_currentPanel - 1) * m_maxItem;
		BindToItem (m_avatarModel);
	}
	private void PlusMinusToggle(){
		if (m_currentPanel < m_maxPanel) {
			m_incrementButton.gameObject.SetActive (true);
		} else {
			m_incrementButton.gameObject.SetActive (false);
		}
		if (m_currentPanel > 1) {
			m_decrementButton.gameObject.SetActive (true);
		} else {
			m_decrementButton.gameObject.SetActive (false);
		}
	}
	public void AdjustGridLayout() {
		m_holderHeight = m_mask.rect.height;
		m_holderWidth = m_mask.rect.width;
		// Splits the mask into 4 columns and 2 rows, so each cell is a quarter of its width and
		// half of its height.
		m_grid.cellSize = new Vector2(m_holderWidth/ 4, m_holderHeight/ 2);
	}

    /// <summary>
    /// Starts the small native activity indicator. stopPhoneLoader, called from Close, stops it.
    /// </summary>
    public IEnumerator Load()
    {
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
        Handheld.StartActivityIndicator();
        yield return new WaitForSeconds(0.0F);
    }
    public void stopPhoneLoader(){
        Handheld.StopActivityIndicator();
    }
}
