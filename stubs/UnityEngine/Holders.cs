// Stand-ins for Unity's rendering, sound, animation and navigation parts (UnityEngine). Nothing is
// drawn or heard: each is a plain holder of the values the scripts set, so the host can show them.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }
	public class Sprite : Object { }

	public class Material : Object
	{
		public Texture mainTexture;
		public readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public void SetFloat(string name, float value) => floats[name] = value;
	}

	public static class RenderSettings
	{
		public static Material skybox;
		public static float ambientIntensity;
	}

	/// <summary> Keeps the last trigger set. </summary>
	public class Animator : Behaviour
	{
		public string lastTrigger;
		public void SetTrigger(string name) => lastTrigger = name;
	}

	public class Animation : Behaviour { }

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public bool mute;
		public int timesPlayed;
		public void Play() => timesPlayed++;
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
	}

	public class MeshRenderer : Component { }
	public class MeshFilter : Component { }
	public class TerrainData : Object { }
	public class Terrain : Behaviour { }
	public class NavMeshAgent : Behaviour { }
	public class CharacterController : Component { }
}
