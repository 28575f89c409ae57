// Stand-in for Unity Standard Assets' CrossPlatformInputManager: virtual buttons the host presses, axes read from Input.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		internal static readonly Dictionary<string, int> buttonFrames = new Dictionary<string, int>();

		public static float GetAxis(string name)
		{
			return Input.GetAxis(name);
		}

		// True during the one Step after SetButtonDown(name).
		public static bool GetButtonDown(string name)
		{
			return buttonFrames.TryGetValue(name, out int frame) && frame == Time.frameCount;
		}

		public static void SetButtonDown(string name)
		{
			buttonFrames[name] = Time.frameCount + 1;
		}
	}
}
