/*
 * Empty component with no members, usable as a type marker.
 */
using UnityEngine;

public class MapObject : MonoBehaviour
{
}
