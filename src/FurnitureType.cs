/// <summary>
/// The five regular furniture styles, 0 to 4: GachaOverlay and DesignHomeManager draw them with
/// Random.Range(0, 5), and a holiday style named by the remote GameTheme would start at 5 (its
/// HOLIDAY_NAME index is the value minus 5). Designer is 0, the default style. The names are the
/// asset file names and the keys of the saved counts.
/// </summary>
public enum FurnitureType
{
    Designer,
    English,
    Italian,
    Modern,
    Moroccan
}
