/// <summary>
/// A block of tiles on the battle grid: its lower-left tile (x, y) and its size in tiles.
/// </summary>
public class TileArea
{
	public int x;
	public int y;
	public int numSlotWidth = 1;
	public int numSlotHeight = 1;
}
