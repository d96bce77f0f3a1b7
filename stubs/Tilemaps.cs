// Stand-in for Unity's 2D tilemap types (namespace UnityEngine.Tilemaps). Covers what the game
// calls: Tilemap.WorldToCell and Tilemap.HasTile (PlayerController refuses ground-target skills
// over foreground or water tiles), plus TileBase and Tile. Nothing is drawn. The host lays tiles
// with Tilemap.SetTile, as a scene file would.

using System.Collections.Generic;

namespace UnityEngine.Tilemaps
{
    /// <summary>Anything that can sit in a tilemap cell.</summary>
    public class TileBase : ScriptableObject
    {
    }

    /// <summary>A plain tile. Created by the host with <c>ScriptableObject.CreateInstance&lt;Tile&gt;()</c>.</summary>
    public class Tile : TileBase
    {
    }

    /// <summary>
    /// A grid of square cells one world unit wide, with its cell (0, 0, 0) starting at the
    /// object's position (scale and rotation are not applied). Each cell holds a tile or nothing.
    /// The tiles are not copied by Instantiate (tilemaps are scene objects, never instantiated).
    /// </summary>
    public class Tilemap : Behaviour
    {
        readonly Dictionary<(int x, int y, int z), TileBase> tiles = new Dictionary<(int x, int y, int z), TileBase>();
        public Color color = Color.white;

        /// <summary>The cell that holds the world point: each coordinate rounded down.</summary>
        public Vector3Int WorldToCell(Vector3 worldPosition)
        {
            Vector3 origin = transform.position;
            return new Vector3Int(
                Mathf.FloorToInt(worldPosition.x - origin.x),
                Mathf.FloorToInt(worldPosition.y - origin.y),
                Mathf.FloorToInt(worldPosition.z - origin.z));
        }


        /// <summary>True if the cell holds a tile (one that has not been destroyed).</summary>
        public bool HasTile(Vector3Int position) =>
            tiles.TryGetValue((position.x, position.y, position.z), out TileBase tile) && tile != null;

        /// <summary>Puts the tile in the cell, replacing what was there; null empties the cell.</summary>
        public void SetTile(Vector3Int position, TileBase tile)
        {
            var key = (position.x, position.y, position.z);
            if (tile is null) tiles.Remove(key);
            else tiles[key] = tile;
        }
    }
}
