// Stand-in for the cross-platform input manager of the engine's sample assets: axes answer from Input.
namespace UnitySampleAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxisRaw(string name) => UnityEngine.Input.GetAxisRaw(name);
    }
}
