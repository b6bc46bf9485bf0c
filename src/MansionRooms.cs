/// <summary>
/// The mansion's rooms in build order, 0 to 5: a room needs the one before it (value - 1) built,
/// MansionLawnPanel counts progress by casting 0, 1, 2 ..., and the value indexes the room title
/// sprites. ReceivingArea is 0, the first room.
/// </summary>
public enum MansionRooms
{
    ReceivingArea,
    LivingRoom,
    Bedroom,
    GameRoom,
    Garden,
    Garage
}
