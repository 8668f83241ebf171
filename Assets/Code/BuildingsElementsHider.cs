/*
 * Hides a building piece's renderer while the player or the cursor is within m_radius of it on the
 * ground plane.
 */
using UnityEngine;

public class BuildingsElementsHider : MonoBehaviour
{
    /// <summary>
    /// These are shared by every instance; nothing in this class writes them.
    /// </summary>
    public static Vector3 s_playerPosition;
    public static Vector3 s_cursorPosition;

    [SerializeField]     private float m_radius = 1.5f;

    private void Update()
    {
        GetComponent<Renderer>().enabled = !IsNear(s_playerPosition) && !IsNear(s_cursorPosition);
    }

    private bool IsNear(Vector3 point)
    {
        // The point is lifted to this object's height, so only horizontal distance counts.
        point.y = transform.position.y;
        return Vector3.Distance(point, transform.position) < m_radius;
    }
}
