// The arcade machine's shooter: arcade (shots despawn after Lifetime) and arcade-position (past MaxHeight).
using System;
using UnityEngine;
using static SceneKit;

public static partial class Scenes
{
    static void Arcade(ArcadePlayerShooter.DespawnType mode)
    {
        var root = Make("Arcade");
        var shots = Make("Shots", root);
        // The template is built inactive and is given its Rigidbody2D as the Rigid field.
        var template = Make("Projectile", root, false);
        Add<ArcadePlayerProjectile>(template, "Rigid", Add<Rigidbody2D>(template));
        var start = Make("ProjectileStart", root);
        start.transform.localPosition = new Vector3(0, -1, 0);
        // (0.6, 0.8, 0) has length 1 (0.36 + 0.64), and it tilts the start's up axis toward +x.
        start.transform.up = new Vector3(0.6f, 0.8f, 0);
        var shooter = Add<ArcadePlayerShooter>(root, "DespawnMode", mode, "MaxHeight", 1f, "_ShootCooldownDuration", 0.5f,
            "_PlayerProjectileTemplate", template.GetComponent<ArcadePlayerProjectile>(), "_PlayerProjectileStart", start.transform,
            "_PlayerProjectileParent", shots.transform, "_playerShootSFX", Sound("ShootSound", root, 0.2f));
        // The count is the children currently under Shots, printed after HandleProjectile returns.
        Line("shoot", a => Console.WriteLine($"shoot: {shooter.HandleProjectile()} ({shots.transform.childCount} shots made)"));
    }
}
