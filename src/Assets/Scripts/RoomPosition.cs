/// <summary>
/// Six placement values; WallAndFloor is 0, and each member after it is one higher.
/// </summary>
public enum RoomPosition
{
    WallAndFloor,
    Floor,
    Ceiling,
    WallNoMid,
    WallTile,
    FloorCarpet
}
