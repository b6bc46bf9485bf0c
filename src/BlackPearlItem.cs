using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Item for the black pearl minigame; it adds only two image references to ChargeLimitedItem.
/// </summary>
public class BlackPearlItem : ChargeLimitedItem {
	#region Serialized Variables
	/// <summary>
	/// Reference to black pearl normal image
	/// </summary>
	[SerializeField] Image threePicks; 
	/// <summary>
	/// Reference to black pearl hit image
	/// </summary>
	[SerializeField] Image pearl;
	#endregion

	#region API
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	#endregion
}
