// Stand-in for the standard assets' CrossPlatformInputManager: not the real library, a replacement.
// Virtual buttons that on-screen controls (or the host) press.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, bool> buttons = new Dictionary<string, bool>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetButton(string name) => buttons.TryGetValue(name, out var down) && down;
        public static void SetButtonDown(string name) => buttons[name] = true;
        public static void SetButtonUp(string name) => buttons[name] = false;
        public static void SetAxisZero(string name) => axes[name] = 0;
    }
}
