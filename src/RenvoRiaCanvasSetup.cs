/*
 * Requires a Canvas, CanvasScaler, GraphicRaycaster and CanvasGroup on the object.
 * ResetToRenvoRiaSetup puts all four into one fixed configuration.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

[RequireComponent(typeof(Canvas))]
[RequireComponent(typeof(CanvasScaler))]
[RequireComponent(typeof(GraphicRaycaster))]
[RequireComponent(typeof(CanvasGroup))]
public class RenvoRiaCanvasSetup : MonoBehaviour
{
	protected void Awake()
	{
	}
	public void ResetToRenvoRiaSetup()
	{
		Canvas _canvas = GetComponent<Canvas>();
		_canvas.renderMode = RenderMode.ScreenSpaceOverlay;
		_canvas.pixelPerfect = false;
		CanvasScaler _scaler = GetComponent<CanvasScaler>();
		// Scales against a 2048×1536 reference. A match of 0.75 weights height three times as much
		// as width when the screen aspect differs.
		_scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
		_scaler.referenceResolution = new Vector2(2048,1536);
		_scaler.screenMatchMode = CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
		_scaler.matchWidthOrHeight = 0.75f;
		_scaler.referencePixelsPerUnit = 100f;
		GraphicRaycaster _raycaster = GetComponent<GraphicRaycaster>();
		_raycaster.ignoreReversedGraphics = true;
		_raycaster.blockingObjects = GraphicRaycaster.BlockingObjects.None;
		CanvasGroup _group = GetComponent<CanvasGroup>();
		// The group is left fully visible and interactive, and it blocks raycasts.
		_group.alpha = 1f;
		_group.interactable = true;
		_group.blocksRaycasts = true;
		_group.ignoreParentGroups = false;
	}
}
