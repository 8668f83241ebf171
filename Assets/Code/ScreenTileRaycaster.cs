/*
 * Tracks the map tile under the mouse through a singleton that player input reads. Each frame it
 * raycasts up to 50 units against the MapTile layer, publishes the hit point to
 * BuildingsElementsHider, and moves the highlight to the tile that was hit.
 */
using UnityEngine;

public class ScreenTileRaycaster : MonoBehaviour
{
    [SerializeField]     private Camera m_cam;

    private MapTile m_selectedTile;
    public MapTile selectedTile { get { return m_selectedTile; } }
    private int m_rayMask;

    static private ScreenTileRaycaster m_instance;
    static public ScreenTileRaycaster instance { get { return m_instance; } }

    private  void Start()
    {
        m_rayMask = LayerMask.GetMask(new string[] { "MapTile" });
        m_instance = this;
    }

    void Update()
    {
        RaycastHit hit;
        Physics.Raycast(m_cam.ScreenPointToRay(Input.mousePosition), out hit, 50, m_rayMask);


        // When nothing is hit, the last tile stays selected and highlighted.
        if (hit.collider)
        {
            BuildingsElementsHider.s_cursorPosition = hit.point;

            if (m_selectedTile)
            {
                m_selectedTile.HideHighlight();
            }

            m_selectedTile = hit.collider.gameObject.GetComponentInParent<MapTile>();
            m_selectedTile.ShowHighlight();
        }
    }
}
