/*
 * Tracks which MapTile an object stands on by casting a ray down each frame. It keeps the object
 * listed only on that tile and raises onTileChanged with the new tile, which may be null.
 */
using System;
using UnityEngine;

public class ObjectTileRaycaster : MonoBehaviour
{
    private MapTile m_currentTile;
    public MapTile currentTile { get { return m_currentTile; } }

    public event Action<MapTile> onTileChanged;

    private void OnEnable()
    {
        FindTile();
    }
    private void OnDisable()
    {
        if (m_currentTile)
            m_currentTile.objects.Remove(this);
        m_currentTile = null;
    }

    private void Update()
    {
        FindTile();
    }

    public void FindTile()
    {
        RaycastHit hit;
        // The ray starts one unit up and reaches 5 units on the MapTile layer only, so tiles more
        // than 4 units below are missed.
        Physics.Raycast(new Ray(transform.position + Vector3.up, Vector3.down), out hit, 5, LayerMask.GetMask(new string[] { "MapTile" }));
        MapTile tile = hit.collider ? hit.collider.GetComponentInParent<MapTile>() : null;

        if (tile != m_currentTile)
        {
            // Reuses OnDisable to leave the old tile's list before joining the new one.
            OnDisable();
            if (tile)
                tile.objects.Add(this);
            m_currentTile = tile;
            onTileChanged?.Invoke(tile);
        }
    }
}
