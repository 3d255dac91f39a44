using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Builds the battle grid, ending before x = 14: one collider per tile, tagged WalkingTable, named
/// "x:y", on layer 3. Tile (x, y) stands at TilePosition(x, y); row 0 is the bottom row.
/// CreateTileMapCompleteEvent is raised a frame after the grid is built.
/// </summary>
public class OrthographicTilemapEngine : MonoBehaviour
{
	public const int COLUMNS = 10;
	public const int ROWS = 5;
	public const float TILE_WIDTH = 2.2f;
	public const float TILE_HEIGHT = 2.2f;
	public const float ORIGIN_X = -7.4f;
	public const float ORIGIN_Y = -6.45f;
	public const int TILE_LAYER = 3;

	private static OrthographicTilemapEngine instance;
	public static OrthographicTilemapEngine GetInstance {
		get { return instance; }
	}

	public event Action CreateTileMapCompleteEvent;

	public static void InitSingleton()
	{
		if (instance == null)
			instance = new GameObject("OrthographicTilemap").AddComponent<OrthographicTilemapEngine>();
	}

	/// <summary>World position of a tile; fractional indices give points between tiles.</summary>
	public static Vector3 TilePosition(float x, float y)
	{
		return new Vector3(ORIGIN_X + x * TILE_WIDTH, ORIGIN_Y + y * TILE_HEIGHT, -7f + y);
	}

	/// <summary>The grid row nearest to a world y, clamped to the grid.</summary>
	public static int RowOf(float worldY)
	{
		return Mathf.Clamp(Mathf.RoundToInt((worldY - ORIGIN_Y) / TILE_HEIGHT), 0, ROWS - 1);
	}

	private IEnumerator Start()
	{
		TileBeh.grid = new TileBeh[COLUMNS, ROWS];
		for (int y = 0; y < ROWS; y++) {
			for (int x = 0; x < COLUMNS; x++) {
				GameObject tile = new GameObject(x + ":" + y);
				tile.tag = TagManager.WALKABLEAREA;
				tile.layer = TILE_LAYER;
				tile.transform.parent = transform;
				tile.transform.position = TilePosition(x, y);
				BoxCollider box = tile.AddComponent<BoxCollider>();
				box.size = new Vector3(TILE_WIDTH, TILE_HEIGHT, 0.2f);
				// Pushed back behind the characters standing on the tile.
				box.center = new Vector3(0, 0, 1f);
				TileBeh.grid[x, y] = tile.AddComponent<TileBeh>();
			}
		}
		yield return null;
		if (CreateTileMapCompleteEvent != null)
			CreateTileMapCompleteEvent();
	}

	private void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}
}
