/*
 * Tests for the tutorial flow, run on Play with tutorials enabled, drive the game with scripted Do
 * commands such as touch, part, swipe, click and wait. They then check player speed, the order of
 * spawned chunks, UI state, PlayerPrefs flags and the logged Output. Each test calls Run first,
 * and every later step relies on the state the steps before it left.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests : Play
{
	public TutorialTests() : base(tutorials: true) { }

	/// <summary>
	/// Returns the names of Spawner's first five children in order. Index 0 is the Village chunk,
	/// so the tutorial chunks sit at indices 1 to 4.
	/// </summary>
	static string[] Chunks() => Enumerable.Range(0, 5).Select(i => Get("Spawner").transform.GetChild(i).gameObject.name).ToArray();

	/// <summary>
	/// Presses at the Capsule's screen point, drags it by (dx, dy), holds for 0.1 seconds, then
	/// releases.
	/// </summary>
	static void Swipe(float dx, float dy) => Do("down " + Screen("Capsule"), "move " + Screen("Capsule", dx, dy), "wait 0.1", "up");

	[Fact]
	public void AFirstRunGoesThroughTheFourTutorialsIntoTheCountedRun()
	{
		Run();
		Camera_Movement player = Get<Camera_Movement>("Player");
		Assert.Equal(new[] { "Village(Clone)", "JumpTutorial(Clone)", "DuckTutorial(Clone)", "GeyserTutorial(Clone)", "SaveFriendTutorial(Clone)" }, Chunks());
		// Saved so the test can show that this value stays fixed during the tutorials and shifts
		// by 30 once the counted run starts.
		float wall = Get("PauseMenuBG").transform.localPosition.x;
		Do("touch Capsule PickupZone");
		Assert.Equal(1, player.speed);
		Do("touch Capsule MiniPickup", "part Capsule PickupZone");
		Assert.Equal(10, player.speed);
		Do("touch Capsule JumpZone");
		Swipe(0, -100);
		Assert.False(Param("Capsule", "Ducking"));
		Do("touch Capsule Cage");
		Swipe(100, 0);
		Assert.True(Get<Collider2D>("Cage").enabled);
		Assert.DoesNotContain("Capsule plays vine", Output);
		Do("part Capsule Cage");
		Assert.Equal(1, player.speed);
		Do("down " + Screen("Capsule"), "up", "touch Capsule JumpDone", "wait 1");
		Assert.Equal(10, player.speed);
		Do("touch Capsule DuckZone");
		Swipe(0, -100);
		Assert.Equal(10, player.speed);
		Do("touch Capsule DuckDone", "touch Capsule GeyserZone", "touch Capsule Geyser");
		Swipe(0, 100);
		Assert.Equal(10, player.speed);
		Do("touch Capsule GeyserDone", "touch Capsule FreeFriendZone", "touch Capsule Cage");
		Swipe(100, 0);
		Assert.Equal(10, player.speed);
		Do("touch Capsule SaveFriendDone");
		// Each done zone logs exactly once, in the order Jump, Duck, Geyser, SaveFriend.
		Assert.Equal(new[] { "Jump", "Duck", "Geyser", "SaveFriend" }.Select(t => "Tutorial done" + t + "Tutorial"), Output.Split('\n').Where(l => l.StartsWith("Tutorial done")));
		Assert.Equal(0, player.distanceTravelled);
		Assert.Equal(wall, Get("PauseMenuBG").transform.localPosition.x);
		Do("touch Capsule EndTutorial");
		Assert.False(Get<SpawnController>("Spawner").tutorialOngoing);
		Assert.Equal(0, player.speed);
		Assert.True(Get<Image>("EndTutPop/Image").enabled);
		Assert.Equal(0, Get<IngameUIManager>("IngameUI").score);
		Assert.Equal("0", Get<Text>("Points").text);
		// The tap at 640,600 closes the end popup. One second later the run is back at speed 10
		// and distance is between 8 and 12.
		Do("down 640 600", "up", "wait 1");
		Assert.False(Get<Image>("EndTutPop/Image").enabled);
		Assert.Equal(10, player.speed);
		Assert.Equal(wall + 30, Get("PauseMenuBG").transform.localPosition.x);
		Assert.InRange(player.distanceTravelled, 8, 12);
		Do("click ResetLevel Reset", "wait 0.1");
		Assert.False(Get<SpawnController>("Spawner").tutorialOngoing);
		// After a reset, index 1 holds a regular chunk, so the tutorials are not laid out again.
		Assert.StartsWith("Chunk", Chunks()[1]);
	}

	[Fact]
	public void DoneFlagsDecideWhichTutorialsAreLaidOut()
	{
		Run();
		Do("touch Capsule DuckDone");
		Assert.Equal(1, PlayerPrefs.GetInt("DuckTutorial"));
		Do("click ResetLevel Reset", "wait 0.1");
		// With only the Duck flag set, the three other tutorials follow the first chunk.
		Assert.Equal(new[] { "JumpTutorial(Clone)", "GeyserTutorial(Clone)", "SaveFriendTutorial(Clone)" }, Chunks().Skip(1).Take(3));
		Do("touch Capsule JumpDone", "touch Capsule GeyserDone", "touch Capsule SaveFriendDone", "click EventSystem ResetTutorials", "wait 0.1");
		Assert.Equal(1, Time.timeScale);
		// Counts three starts: one from Run, one from Reset and one from ResetTutorials.
		Assert.Equal(3, Count("MusicManager plays start"));
		Assert.Equal(new[] { "JumpTutorial(Clone)", "DuckTutorial(Clone)", "GeyserTutorial(Clone)", "SaveFriendTutorial(Clone)" }, Chunks().Skip(1));
	}

	[Fact]
	public void LeavingAZoneUndoneStopsTheRunAndHitsOnlyFlash()
	{
		Run();
		// Leaving the jump zone before finishing it drops the speed to 0.
		Do("touch Capsule JumpZone", "part Capsule JumpZone");
		Assert.Equal(0, Get<Camera_Movement>("Player").speed);
		Transform runner = Get("Capsule").transform;
		float x = runner.localPosition.x;
		Do("touch Capsule Rock", "wait 0.5");
		// The rock hit does not move the runner; it only sets beingHit, which clears after the
		// next 1.6 seconds.
		Assert.Equal(x, runner.localPosition.x);
		Assert.True(Get<CollisonManagement>("Capsule").beingHit);
		Do("wait 1.6");
		Assert.False(Get<CollisonManagement>("Capsule").beingHit);
		Assert.True(Get<SpriteRenderer>("Capsule").enabled);
		Do("touch Capsule EndTutorial", "touch Capsule FireSpirit", "wait 0.5");
		// After EndTutorial, the FireSpirit hit pushes the runner back by more than 0.5.
		Assert.True(runner.localPosition.x < x - 0.5f);
	}
}
