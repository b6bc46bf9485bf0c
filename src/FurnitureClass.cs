/// <summary>
/// The 13 pieces of a design-home room, 0 to 12 with no gaps: DesignHomeManager draws a class with
/// Random.Range(0, 13) and its rigged draw skips 6 (Lamp), and DesignHomeOverlay casts 0..Count-1.
/// The names are the asset folder and file names and the keys of the saved counts.
/// </summary>
public enum FurnitureClass
{
    Carpet,
    Chair,
    Chandelier,
    Clock,
    Curtain,
    Fireplace,
    Lamp,
    Painting,
    Sofa,
    Table,
    Tiles,
    Vase,
    Wallpaper
}
