/*
 * Damage amount per hit, read by Character.Attack from the attacker.
 */
using UnityEngine;

public class DamageData : MonoBehaviour
{
    public int damage = 10;
}
