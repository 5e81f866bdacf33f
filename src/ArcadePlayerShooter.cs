/*
 * Fires pooled 2D projectiles from a start transform and retires them every frame.
 * HandleProjectile applies a cap on tracked shots and a cooldown, takes an instance from the pool,
 * resets it at the start point and launches it with one impulse. Update then deactivates shots
 * that leave the bounds or outlive Lifetime, depending on DespawnMode. Start gives the pool a
 * return rule of "not null and inactive", so deactivating a shot is what makes it reusable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable] public class ArcadePlayerShooter : MonoBehaviour
{
    [Header("Despawn")] public DespawnType DespawnMode;
    bool isPositionDespawn => DespawnMode is DespawnType.Position;
    [SerializeField] float MaxHeight = 119.2f;
    /// <summary>
    /// The infinite defaults leave those sides unbounded, so by default only MaxHeight (119.2)
    /// despawns a shot in Position mode.
    /// </summary>
    [SerializeField] float MinHeight = -Mathf.Infinity;
    [SerializeField] float MaxHorizontal = Mathf.Infinity;
    [SerializeField] float MinHorizontal = -Mathf.Infinity;
    /// <summary>
    /// Seconds after ShootTime before a shot is retired in Duration mode; a shot fired at Time.time
    /// 10 goes once the time passes 13.
    /// </summary>
    [SerializeField] float Lifetime = 3;


    [SerializeField] float MaxProjectiles = 2;
    [SerializeField] float MoveSpeed = 3.5f;
    [SerializeField] List<ArcadePlayerProjectile> ActiveProjectiles = new();

    [Header("Pool")]
    [SerializeField] Transform _PlayerProjectileStart;
    [SerializeField] Transform _PlayerProjectileParent;
    [SerializeField] ArcadePlayerProjectile _PlayerProjectileTemplate;
    [SerializeField] EasyPool<ArcadePlayerProjectile> _PlayerProjectilePool;
    [SerializeField] MixedAudioPlayer _playerShootSFX;
    [SerializeField] float _ShootCooldownDuration;

    [Header("Debug")]
    [SerializeField] bool _ShootCooldown = false;
    public enum DespawnType
    {
        Position = 0,
        Duration = 1,
    }


    void Start()
    {
        _PlayerProjectilePool = new(_PlayerProjectileTemplate, _PlayerProjectileParent);
        _PlayerProjectilePool.ReturnCriteria = rb => rb != null && !rb.gameObject.activeSelf;
    }

    /// <summary>
    /// Returns false when the cap is reached or during the shoot cooldown.
    /// </summary>
    public bool HandleProjectile()
    {
        if (ActiveProjectiles.Count >= MaxProjectiles || _ShootCooldown)
            return false;

        ArcadePlayerProjectile projectile = _PlayerProjectilePool.Get();

        projectile.transform.position = _PlayerProjectileStart.position;
        projectile.gameObject.SetActive(true);
        projectile.transform.up = _PlayerProjectileStart.transform.up;
        // Velocity is zeroed first so a reused instance drops its previous motion; the impulse
        // then adds MoveSpeed divided by the body's mass along the start point's up axis.
        projectile.Rigid.velocity = Vector2.zero;
        projectile.Rigid.AddForce(_PlayerProjectileStart.transform.up * MoveSpeed, ForceMode2D.Impulse);

        projectile.ShootTime = Time.time;

        _playerShootSFX.PlayAudio();

        ActiveProjectiles.Add(projectile);
        _ShootCooldown = true;
        // CooldownCoroutine sets the flag to !false (true), waits _ShootCooldownDuration seconds,
        // then sets it to false, which lets HandleProjectile fire again.
        StartCoroutine(CooldownCoroutine(b => _ShootCooldown = b, false, _ShootCooldownDuration));

        return true;
    }

    void Update()
    {
        // Each removal is followed by break, so at most one shot is retired per frame and RemoveAt
        // never makes the loop skip the next element.
        for(int i = 0; i < ActiveProjectiles.Count; i++)
        {
            // Out-of-bounds or expired shots are deactivated, so the pool can reuse them.
            if(DespawnMode is DespawnType.Position)
            {
                // check y coordinates
                if (ActiveProjectiles[i].transform.position.y > MaxHeight || ActiveProjectiles[i].transform.position.y < MinHeight ||
                ActiveProjectiles[i].transform.position.x > MaxHorizontal || ActiveProjectiles[i].transform.position.x < MinHorizontal)
                {
                    ActiveProjectiles[i].gameObject.SetActive(false);
                    ActiveProjectiles.RemoveAt(i);
                    break;
                }
            }
            else if(DespawnMode is DespawnType.Duration)
            {
                // check lifetime
                if((Time.time - ActiveProjectiles[i].ShootTime) > Lifetime)
                {
                    ActiveProjectiles[i].gameObject.SetActive(false);
                    ActiveProjectiles.RemoveAt(i);
                    break;
                }
            }

            // Drops shots that other code deactivated, so they stop counting toward
            // MaxProjectiles.
            if(!ActiveProjectiles[i].gameObject.activeSelf)
            {
                ActiveProjectiles.RemoveAt(i);
                break;
            }
        }
    }

    public IEnumerator CooldownCoroutine(System.Action<bool> ToSet, bool value, float Length)
    {
        ToSet(!value);

        yield return new WaitForSeconds(Length);

        ToSet(value);
    }
}
