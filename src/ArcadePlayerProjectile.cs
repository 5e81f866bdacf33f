/*
 * Holds a pooled shot's rigidbody and the time it was fired.
 */
using UnityEngine;

public class ArcadePlayerProjectile : MonoBehaviour
{
    public Rigidbody2D Rigid;
    public float ShootTime;
}
