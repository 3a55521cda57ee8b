/*
 * Shared base for the test classes. The static constructor registers the scenes once and captures
 * the console, and each test's constructor resets world state that outlives a scene: output, kept
 * music objects, PlayerPrefs, time scale, sign-in and the random seed. Do passes each typed line
 * to Program.Command, and the helpers find objects by name through Host.Matches. Parallel runs are
 * turned off because all of this state is global.
 */
using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the example's scenes with the typed commands, from a fresh world each test.
public abstract class Play : IDisposable
{
	/// <summary>
	/// One writer for the whole run; each test clears it, and Output reads it.
	/// </summary>
	static readonly StringWriter output = new StringWriter();

	static Play()
	{
		Scenes.Register();
		Console.SetOut(output);
	}

	// a new player's prefs (tutorials done unless asked for), time running, signed out, nothing kept
	protected Play(bool tutorials = false)
	{
		output.GetStringBuilder().Clear();
		// MusicManager outlives scene loads (StartTests gets the same AudioSource after loading
		// Game), so it is destroyed here. The Frame lets Unity's deferred Destroy take effect
		// before the next test begins.
		foreach (GameObject kept in Host.Matches("MusicManager").ToList()) UnityEngine.Object.Destroy(kept);
		Host.Frame();
		PlayerPrefs.DeleteAll();
		if (!tutorials)
			foreach (string key in new[] { "JumpTutorial", "DuckTutorial", "GeyserTutorial", "SaveFriendTutorial" }) PlayerPrefs.SetInt(key, 1);
		Time.timeScale = 1;
		PlayGamesPlatform.Instance.SignOut();
		// A fixed seed makes the random obstacle looks and chunk choices repeat from test to test.
		UnityEngine.Random.InitState(1);
	}

	/// <summary>
	/// Any "Exception" in the console output fails the test when it is disposed.
	/// </summary>
	public void Dispose() => Assert.DoesNotContain("Exception", Output);

	protected static string Output => output.ToString();

	protected static void Do(params string[] lines)
	{
		foreach (string line in lines) Program.Command(line);
	}

	// "Intro" loaded and started
	protected static void Begin() => Do("load Intro", "wait 0.1");

	// "Game" loaded after the intro's start, the intro camera arrived and a tap started the run; leaving the village too unless asked not to
	protected static void Run(bool leave = true)
	{
		Begin();
		// The 2.5 s wait lets the intro camera arrive; the tap at (640, 100) starts the run, and
		// the last wait lets the runner settle.
		Do("load Game", "wait 2.5", "down 640 100", "up", "wait 0.5");
		if (leave) Do("touch Capsule VillageExit", "wait 0.1");
	}

	protected static GameObject Get(string name) => Host.Matches(name).First();
	protected static T Get<T>(string name) => Get(name).GetComponent<T>();
	protected static Vector3 At(string name) => Get(name).transform.position;
	protected static bool Param(string name, string parameter) => Get<Animator>(name).GetBool(parameter);
	/// <summary>
	/// Counts occurrences through the number of pieces: "a x a" split on "a" gives 3 pieces, so 2.
	/// </summary>
	protected static int Count(string text) => Output.Split(text).Length - 1;

	protected static string Screen(string name, float dx = 0, float dy = 0)
	{
		// Viewport coordinates from 0 to 1 are scaled to screen pixels and offset, then returned
		// as "x y" for a touch command.
		Vector3 view = Camera.main.WorldToViewportPoint(At(name));
		return (view.x * UnityEngine.Screen.width + dx) + " " + (view.y * UnityEngine.Screen.height + dy);
	}

	// world x under a screen x, on the main camera
	protected static float WorldX(float screenX) => Camera.main.ScreenPointToRay(new Vector3(screenX, 0, 0)).origin.x;
}
