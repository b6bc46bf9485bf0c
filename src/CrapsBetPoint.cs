/*
 * A craps betting spot that holds chip objects as its children, sums their value and keeps only
 * the newest chip's label visible. AddChild parents and places a chip, and UpdateChipCount should
 * follow it to add the chip's value and write the running total onto that last chip.
 * RemoveLastChip and LoseAllChips also take the chips' bet and experience back off the HUD.
 * RemoveAllChips only destroys the chips and resets the total.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrapsBetPoint : MonoBehaviour 
{

	[SerializeField]
	private CrapsBetType m_betType;
	[SerializeField]
	private int m_secondaryType;
	[SerializeField]
	private float m_payout;
	private ulong m_chipValue;
	[SerializeField]
	private List<GameObject> m_children = new List<GameObject>();
	[SerializeField]
	private bool m_bClearable = true;

	public void AddChild(GameObject p_chip, bool p_animate = false)
	{
		p_chip.transform.SetParent (transform);
		if (p_animate)
		{
			iTween.MoveTo (p_chip, iTween.Hash ("position",Vector3.zero, "islocal",true, "time",0.5f));
		}
		else p_chip.transform.localPosition = Vector2.zero;
		m_children.Add (p_chip);
		
		// Only the last chip in the list shows its label, so the stack displays a single total.
		for (int i = 0; i < m_children.Count; ++i)
		{
			if (i != m_children.Count - 1)
				m_children[i].GetComponent<Chip>().m_text.transform.gameObject.SetActive(false);
			else
				m_children[i].GetComponent<Chip>().m_text.transform.gameObject.SetActive(true);
		}
	}

	public void RemoveLastChip()
	{
		// Needs at least one chip, because the index is Count - 1.
		ulong tChipVal = m_children [m_children.Count - 1].GetComponent<Chip> ().GetValue;
		m_chipValue -= tChipVal;
		BaseBundledOverlay<CrapsHUD>.Instance.DecrementTotalBet (tChipVal);
		BaseBundledOverlay<CrapsHUD>.Instance.DeductExpToEarn (m_children[m_children.Count - 1].GetComponent<Chip>().m_expValue);
		Destroy (m_children [m_children.Count - 1]);
		m_children.RemoveAt (m_children.Count - 1);

		for (int i = 0; i < m_children.Count; ++i)
		{
			if (i != m_children.Count - 1)
				m_children[i].GetComponent<Chip>().m_text.transform.gameObject.SetActive(false);
			else
				m_children[i].GetComponent<Chip>().m_text.transform.gameObject.SetActive(true);
		}
	}

	public void RemoveAllChips()
	{
		// Destroys every transform child, not only the ones listed in m_children.
		foreach (Transform tChild in transform)
			Destroy (tChild.gameObject);
		m_children.Clear ();
		m_chipValue = 0;
	}

	public void LoseAllChips()
	{
		// The count is read once because each call shrinks the list, so three chips give three
		// calls.
		for (int i = 0, count = m_children.Count; i < count; ++i) {
			RemoveLastChip ();
		}
	    
	    BaseBundledOverlay<CrapsHUD>.Instance.ButtonsEnable(false);
	}
	
	public void UpdateChipCount(Chip p_chip)
	{
		m_chipValue += p_chip.GetValue;

		var eventValues = new Dictionary<string, string>();
		eventValues.Add("Amount",  p_chip.ToString());
		eventValues.Add("Point",  gameObject.name);
		AppsFlyer.trackRichEvent ("Craps Betting", eventValues);
		
		// With a 5 chip and then a 10 chip, the second call writes the total of 15 onto the second
		// chip.
		m_children[m_children.Count-1].GetComponent<Chip>().m_text.text = Tools.ConvertChips(m_chipValue);
	}

	public bool HasChild()
	{
		return (transform.childCount > 0);
	}

	//-----------------[ACCESSORS]--------------------
	public CrapsBetType BetType{ get{ return m_betType; }}
	public float Payout{ get{ return m_payout; }}
	public ulong ChipValue{ get{ return m_chipValue; }}
	public int SecondaryValue{ get{ return m_secondaryType; }}
	public List<GameObject> Children { get {return m_children;}}
	public bool Clearable { get { return m_bClearable; } }

}
