// The scenes the host can build, by name.
using UnityEngine;

public static partial class Scenes
{
    public static void RegisterAll()
    {
        // The three slidey scenes differ only in the tile count passed in.
        Engine.RegisterScene("slidey", () => Slidey(9));
        Engine.RegisterScene("slidey16", () => Slidey(16));
        Engine.RegisterScene("slidey8", () => Slidey(8));
        Engine.RegisterScene("table", Table);
        Engine.RegisterScene("title", Title);
        // The static flag is set before building and stays true for any scene built later in the
        // same run.
        Engine.RegisterScene("title-extras", () => { ExtrasPanel.FromExtraMenu = true; Title(); });
        Engine.RegisterScene("Game", Game);
        Engine.RegisterScene("arcade", () => Arcade(ArcadePlayerShooter.DespawnType.Duration));
        Engine.RegisterScene("arcade-position", () => Arcade(ArcadePlayerShooter.DespawnType.Position));
    }
}
