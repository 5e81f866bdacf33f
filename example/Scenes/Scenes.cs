// The scenes the host can build, by name.
using UnityEngine;

public static partial class Scenes
{
    public static void RegisterAll()
    {
        Engine.RegisterScene("slidey", () => Slidey(9));
        Engine.RegisterScene("slidey16", () => Slidey(16));
        Engine.RegisterScene("slidey8", () => Slidey(8));
    }
}
