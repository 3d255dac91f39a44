using UnityEngine;

/// <summary>
/// One tile of the battle grid; the static members work on the whole grid's occupancy (traps and
/// walls hold their tiles).
/// </summary>
public class TileBeh : MonoBehaviour
{
	internal static TileBeh[,] grid;

	public bool isEmpty = true;

	/// <summary>
	/// True when every tile of the area is on the grid and empty; with isOnetiles only the area's
	/// first tile counts.
	/// </summary>
	public static bool CheckTileStatus(TileArea area, bool isOnetiles)
	{
		int width = isOnetiles ? 1 : area.numSlotWidth;
		int height = isOnetiles ? 1 : area.numSlotHeight;
		for (int x = area.x; x < area.x + width; x++)
			for (int y = area.y; y < area.y + height; y++) {
				TileBeh tile = GetTile(x, y);
				if (tile == null || !tile.isEmpty)
					return false;
			}
		return true;
	}

	/// <summary>World position of the area's centre, on the z of its bottom row.</summary>
	public static Vector3 GetAreaPosition(TileArea area)
	{
		Vector3 pos = OrthographicTilemapEngine.TilePosition(area.x + (area.numSlotWidth - 1) / 2f, area.y + (area.numSlotHeight - 1) / 2f);
		pos.z = -7f + area.y;
		return pos;
	}

	public static void SetNoEmptyArea(TileArea area)
	{
		SetArea(area, false);
	}

	public static void SetEmptyArea(TileArea area)
	{
		SetArea(area, true);
	}

	private static void SetArea(TileArea area, bool empty)
	{
		for (int x = area.x; x < area.x + area.numSlotWidth; x++)
			for (int y = area.y; y < area.y + area.numSlotHeight; y++) {
				TileBeh tile = GetTile(x, y);
				if (tile != null)
					tile.isEmpty = empty;
			}
	}

	private static TileBeh GetTile(int x, int y)
	{
		if (grid == null || x < 0 || y < 0 || x >= grid.GetLength(0) || y >= grid.GetLength(1))
			return null;
		return grid[x, y];
	}
}
