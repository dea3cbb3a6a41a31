// Stand-ins for the plug-ins that can't be had here: the path-finding plug-in (Pathfinding), the
// on-screen joystick (UnityStandardAssets.CrossPlatformInput), the ads namespace that AdsControl
// names (UnityEngine.Advertisements) and the analytics wrapper (LANRIDORFlurry).
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
	public class Path
	{
		public bool error;
	}

	/// <summary>
	/// No path search: dir points straight from the bot to its target (the player unless set), and
	/// the bot turns to face that way.
	/// </summary>
	public class AIPathCustom : MonoBehaviour
	{
		public Transform target;
		public Vector3 dir;

		void Awake()
		{
			if (target == null) target = GameObject.FindGameObjectWithTag("Player")?.transform;
		}

		void Update()
		{
			dir = target != null ? target.position - transform.position : Vector3.zero;
			if (dir.x != 0 || dir.z != 0)
				transform.rotation = Quaternion.Euler(0, Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg, 0);
		}
	}
}

namespace UnityStandardAssets.CrossPlatformInput
{
	/// <summary> The axes that the on-screen joystick (the host's "axis" command) sets. </summary>
	public static class CrossPlatformInputManager
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static void SetAxis(string name, float value) => axes[name] = value;
		public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0;
	}
}

namespace UnityEngine.Advertisements
{
	public static class Advertisement { }
}

/// <summary> The analytics wrapper: the events are written to the log, not sent. </summary>
public class LANRIDORFlurry : MonoBehaviour
{
	static LANRIDORFlurry instance;
	public static LANRIDORFlurry Instance => instance != null ? instance : (instance = FindObjectOfType<LANRIDORFlurry>());

	public void pSetEventStr(string eventName) => Debug.Log("Analytics event: " + eventName);
	public void pSetEventKeyVal(string key, string value) => Debug.Log("Analytics event: " + key + " = " + value);
}
