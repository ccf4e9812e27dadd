// Stand-ins, not rebuilt, for the engine's UI button, its standard-assets input and the ad service.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        // The axes that the host set.
        public static Dictionary<string, float> axes = new();

        public static float GetAxis(string name) => axes.GetValueOrDefault(name);
    }
}

// The ad service shows no ad; it counts the calls to Show.
public class Ads : MonoBehaviour
{
    public static int shown;

    public void Show() => shown++;
}
