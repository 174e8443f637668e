// Stand-in for Unity's Standard Assets: CrossPlatformInput as in a build with no virtual controls, and the
// ParticleSystemMultiplier of the Effects package.
namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		public static float GetAxis(string name) => UnityEngine.Input.GetAxis(name);
	}
}

namespace UnityStandardAssets.Effects
{
	public class ParticleSystemMultiplier : UnityEngine.MonoBehaviour
	{
		public float multiplier = 1;
	}
}
