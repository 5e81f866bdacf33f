/*
 * Plays the arcade scene and checks shooting from the lines the host prints and the state dumps
 * after each "-- t=" marker. A third shot is refused while two projectiles are alive, and so is a
 * shot during the cooldown. Projectiles are gone after their lifetime, and a later shot is allowed
 * again.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class ArcadeTests
{
    [Fact]
    public void FiresUpToTheCapDespawnsAfterLifetimeAndReusesThePool()
    {
        string output = Play.Run("arcade", Play.NewSaveFolder(), "shoot", "wait 0.6", "shoot", "wait 0.6", "shoot", "dump", "wait 3", "dump", "shoot", "dump");
        var dumps = output.Split("-- t=").Skip(1).ToArray();
        Assert.Equal(new[] { "shoot: True (1 shots made)", "shoot: True (2 shots made)", "shoot: False (2 shots made)", "shoot: True (2 shots made)" },
            output.Split('\n').Where(l => l.StartsWith("shoot:")));
        Assert.Equal(3, output.Split("Sound: ShootSound").Length - 1);
        var shots = Regex.Matches(dumps[0], @"Projectile\(Clone\), at \(([1-9][\d.]*), ([-\d.]+), 0\.00\), velocity \(2\.10, 2\.80\)");
        Assert.Equal(2, shots.Count);
        // Each shot must lie on the line from (0, -1) along (0.6, 0.8), the direction of velocity
        // (2.10, 2.80); for example, x 0.6 and y -0.2 give 0.48 - 0.48 = 0.
        Assert.All(shots, m => Assert.InRange(float.Parse(m.Groups[1].Value) * 0.8f - (float.Parse(m.Groups[2].Value) + 1f) * 0.6f, -0.02f, 0.02f));
        Assert.DoesNotContain("Projectile(Clone)", dumps[1]);
        Assert.Contains("velocity (2.10, 2.80)", dumps[2]);
    }

    [Fact]
    public void ShotDuringCooldownIsRefused()
    {
        string output = Play.Run("arcade", Play.NewSaveFolder(), "shoot", "shoot", "wait 0.6", "shoot");
        Assert.Equal(new[] { "shoot: True (1 shots made)", "shoot: False (1 shots made)", "shoot: True (2 shots made)" },
            output.Split('\n').Where(l => l.StartsWith("shoot:")));
    }
}
