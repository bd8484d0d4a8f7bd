// Stand-in for Unity Standard Assets' CrossPlatformInput (UnityStandardAssets.CrossPlatformInput): the virtual
// joystick's axes, read from UnityEngine.Input so the host sets them with Input.SetAxis.
// Only the members the game calls.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		public static float GetAxis(string name) { return Input.GetAxis(name); }
	}
}
