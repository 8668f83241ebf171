/*
 * Builds a rectangular grid of MapTile children and indexes them by integer cell. It answers
 * queries for the tiles in a square around a cell or along a stepped line. FindTiles gives each
 * tile a back-reference to this grid, and both queries skip cells that have no tile.
 */
using System.Collections.Generic;
using UnityEngine;

public class Grid : MonoBehaviour
{
    [SerializeField]     private GameObject m_tilePrefab;
    [SerializeField]     private Vector2Int m_size = new Vector2Int(5, 5);

    Dictionary<Vector2Int, MapTile> m_tiles = new Dictionary<Vector2Int, MapTile>();

    public void CreateTiles()
    {
        for (int x = 0; x < m_size.x; x++)
            for (int y = 0; y < m_size.y; y++)
                Instantiate(m_tilePrefab, transform).transform.localPosition = new Vector3(y, 0, x);
        FindTiles();
    }

    public void FindTiles()
    {
        foreach (var tile in GetComponentsInChildren<MapTile>())
        {
            tile.grid = this;
            // Reverses that mapping: local (3, 0, 2) gives cell (2, 3). A later tile on the same
            // cell replaces the earlier one in the map.
            tile.gridPosition = new Vector2Int(Mathf.RoundToInt(tile.transform.localPosition.z), Mathf.RoundToInt(tile.transform.localPosition.x));
            m_tiles[tile.gridPosition] = tile;
        }
    }

    public List<MapTile> GetTilesInRadius(Vector2Int center, int radius)
    {
        var tiles = new List<MapTile>();
        // Covers a square of side 2·radius+1: radius 1 finds up to 9 tiles, or 4 at a corner.
        for (int x = -radius; x <= radius; x++)
            for (int y = -radius; y <= radius; y++)
                if (m_tiles.TryGetValue(center + new Vector2Int(x, y), out MapTile tile))
                    tiles.Add(tile);
        return tiles;
    }

    public List<MapTile> GetTilesInLine(Vector2Int start, Vector2Int dir, int count)
    {
        var tiles = new List<MapTile>();
        // Start itself is checked first; e.g. count 3 from (3, 1) with step (1, 0) checks (3, 1),
        // (4, 1) and (5, 1).
        for (int i = 0; i < count; i++, start += dir)
            if (m_tiles.TryGetValue(start, out MapTile tile))
                tiles.Add(tile);
        return tiles;
    }
}
