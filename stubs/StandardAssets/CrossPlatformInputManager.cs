// Stand-in for the standard assets' CrossPlatformInputManager: virtual axes that the touch joystick sets and scripts read.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        private static Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>
        /// The value last set for the axis, 0 before any.
        /// </summary>
        public static float GetAxisRaw(string name)
        {
            float value;
            axes.TryGetValue(name, out value);
            return value;
        }

        public static void SetAxis(string name, float value)
        {
            axes[name] = value;
        }
    }
}
