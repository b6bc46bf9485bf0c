/// <summary>
/// Marks a canvas the player interacts with (the overlays).
/// </summary>
public interface ICanvasInteractable
{
}
