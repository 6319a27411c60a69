/*
 * Hit kinds: Normal is 0 and the default, Projectile is 1.
 */
using UnityEngine;


public enum HitType {
    Normal,
    Projectile
}
