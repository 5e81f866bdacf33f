// Stand-ins for outside libraries that are not served: NoxLibrary's log, RenveDor's localization and the
// two MoreMountains.Tools extensions that the title screen calls.
using System;
using System.Collections;
using UnityEngine;

namespace NoxLibrary
{
    public static class Log
    {
        public static void Message(string message) => Debug.Log(message);
    }
}

namespace RenveDor.Localization
{
    /// <summary>With no language tables here, a key's text is the key itself.</summary>
    public static class LocalizationManager
    {
        public static string Get(string key) => key;
    }
}

namespace MoreMountains.Tools
{
    public static class MMExtensions
    {
        public static Coroutine InvokeDelayed(this MonoBehaviour behaviour, float seconds, Action action) => behaviour.StartCoroutine(Delayed(seconds, action));

        static IEnumerator Delayed(float seconds, Action action)
        {
            yield return new WaitForSeconds(seconds);
            action();
        }

        public static GameObject GetParent(this GameObject gameObject) => gameObject.transform.parent?.gameObject;
    }
}
