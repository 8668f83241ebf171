/*
 * Pickup marker holding a soul amount, 50 by default, which the player collects on entering its
 * tile.
 */
using UnityEngine;


public class Souls : MonoBehaviour
{
    public int ammount = 50;

}
