/*
 * One grid cell that toggles its highlight and selection markers and its collider. It keeps the
 * list of objects standing on it, which ObjectTileRaycaster fills and empties, and can report a
 * WorldHolder among them.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapTile : MonoBehaviour
{
    [SerializeField]     private GameObject m_highlight;
    [SerializeField]     private GameObject m_selection;
    [SerializeField]     private BoxCollider m_collider;

    public Grid grid;
    public Vector2Int gridPosition;
    public List<ObjectTileRaycaster> objects = new List<ObjectTileRaycaster>();

    public Vector3 tileCenter { get { return transform.position; } }

    public void ShowHighlight() { m_highlight.SetActive(true); }
    public void HideHighlight() { m_highlight.SetActive(false); }

    public void ShowSelection() { m_selection.SetActive(true); }
    public void HideSelection() { m_selection.SetActive(false); }

    /// <summary>
    /// Switches the assigned BoxCollider, which decides whether raycasts can hit it.
    /// </summary>
    public void EnableCollider(bool flag) { m_collider.enabled = flag; }

    public void UpdateHighlightHeight()
    {
        // Puts both markers back on the tile's own position.
        m_highlight.transform.position = tileCenter;
        m_selection.transform.position = tileCenter;
    }

    public WorldHolder GetWorldHolder()
    {
        // Returns the first listed object that has a WorldHolder, or null if none does.
        foreach (var obj in objects)
        {
            WorldHolder worldHolder = obj.GetComponent<WorldHolder>();
            if (worldHolder)
                return worldHolder;
        }
        return null;
    }
}
