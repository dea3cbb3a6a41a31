using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts in the menu as the program does, from cleared PlayerPrefs and a fixed seed,
/// and drives the scenes with the program's own commands. A script that throws fails the test.
/// </summary>
public abstract class GameTest : IDisposable
{
	static GameTest()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "playerprefs-test-" + Environment.ProcessId + ".txt"));
		Console.SetOut(TextWriter.Null);
		Scenes.Register();
	}

	protected GameTest()
	{
		foreach (GameObject g in Engine.SceneObjects()) Object.Destroy(g);
		Engine.EndOfFrame();
		PlayerPrefs.DeleteAll();
		Random.InitState(7);
		Time.timeScale = 1;
		CrossPlatformInputManager.SetAxis("Horizontal", 0);
		CrossPlatformInputManager.SetAxis("Vertical", 0);
		Debug.exceptions.Clear();
		Engine.LoadScene(0);
	}

	public void Dispose() => Assert.Empty(Debug.exceptions);

	protected static void Run(params string[] lines)
	{
		foreach (string line in lines) Program.Run(line);
	}

	protected static GameObject Obj(string name) => Engine.SceneObjects().First(g => g.name == name);
	protected static T Get<T>(string name) => Obj(name).GetComponent<T>();
	protected static PlayerController Player => PlayerController.Instance;
	protected static GameManager Gm => GameManager.Instance;

	/// <summary> From the menu into a level of mission mode, past the tutorial, playing; by default past the opening ad too. </summary>
	protected static void Play(int level, float seconds = 3.1f) =>
		Run("call MenuManager MenuManager LoadLevel " + level, "call GameManager GameManager SaveTutor", "call GameManager GameManager ChangeState Play", "wait " + seconds);

	/// <summary> Turns the horse by the joystick: 90 degrees a second at full stick. </summary>
	protected static void Turn(float seconds, int side = 1) =>
		Run("axis Horizontal " + side, "wait " + seconds, "axis Horizontal 0", "wait 0.1");

	/// <summary> A bot made from its prefab, as SpawnBot makes them. </summary>
	protected static BotController Spawn(string bot, Vector3 position) =>
		((GameObject)Object.Instantiate(Resources.Load(bot), position, Quaternion.identity)).GetComponent<BotController>();

	protected static void Walk(float seconds) => Run("axis Vertical 1", "wait " + seconds, "axis Vertical 0", "wait 0.1");
}
