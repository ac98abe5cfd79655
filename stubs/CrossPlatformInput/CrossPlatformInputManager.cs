// Stand-in for Unity Standard Assets' CrossPlatformInputManager (namespace UnityStandardAssets.CrossPlatformInput):
// no virtual controls, every call hands on to UnityEngine.Input, which the host sets.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name) => Input.GetAxis(name);
        public static float GetAxisRaw(string name) => Input.GetAxisRaw(name);
        public static bool GetButton(string name) => Input.GetButton(name);
        public static bool GetButtonDown(string name) => Input.GetButtonDown(name);
        public static bool GetButtonUp(string name) => Input.GetButtonUp(name);
        public static Vector3 mousePosition => Input.mousePosition;
    }
}
