/*
 * Checks the start of a run and how the world moves: the intro camera's handover, the first tap,
 * leaving the village, chunk layout and renewal, the background checkpoints and the fire wall's
 * position. Positions are compared in world units, often against world x values derived from
 * screen pixels through the main camera.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunTests : Play
{
	static readonly string[] layers = { "SkyLayer", "MountainLayer", "HillLayer", "ForegroundLayer" };

	/// <summary>
	/// A chunk's length is the width of its "Width" sprite, which Scenes.Chunk sizes to the chunk.
	/// </summary>
	static float Width(Transform chunk) => chunk.FindChild("Width").GetComponent<SpriteRenderer>().bounds.size.x;

	[Fact]
	public void TheIntroCameraPansToTheMainCameraThenHandsOver()
	{
		Begin();
		Do("load Game", "wait 1", "down 640 100", "up");
		// A tap during the pan does not start the run. By 1.2 s later the intro camera has reached
		// the main camera and hands over.
		Assert.False(Get<Camera_Movement>("Player").canMove);
		Do("wait 1.2");
		Assert.Equal(At("Main Camera"), At("Intro Camera"));
		Assert.False(Get<Camera>("Intro Camera").enabled);
		Assert.True(Get<Camera>("Main Camera").enabled);
		Assert.True(Get<Camera_Movement>("Player").enabled);
	}

	[Fact]
	public void ATapAfterTheIntroStartsTheRunOnce()
	{
		Begin();
		Do("load Game", "wait 2.5");
		// The capsule starts one unit right of the world x under screen x 608, and the first tap
		// moves it back by the world distance between screen x 608 and 225.
		float start = At("Capsule").x, back = WorldX(608) - WorldX(225);
		Assert.Equal(WorldX(608) + 1, start, 3);
		Assert.Equal(-5.8f, At("Capsule").y, 3);
		Do("down 640 100", "up", "wait 1");
		float x = Get("Capsule").transform.localPosition.x;
		Assert.Equal(start - back, x, 3);
		Assert.True(Param("Capsule", "Walk"));
		Assert.True(At("Player").x > 1);
		Assert.All(layers, name => Assert.True(Get<BackgroundLayer>(name).enabled));
		Assert.True(Get("PauseButton").activeSelf);
		Assert.False(Get("TaptoStartText").activeSelf);
		Do("down 640 100", "up", "wait 1");
		// A second tap does not move the capsule again.
		Assert.Equal(x, Get("Capsule").transform.localPosition.x);
	}

	[Fact]
	public void LeavingTheVillageRunsBringsTheKillWallAndCountsTheDistance()
	{
		Run(leave: false);
		float wall = Get("PauseMenuBG").transform.localPosition.x;
		Do("touch Capsule VillageExit", "wait 1");
		Assert.True(Get<Character_Movement>("Capsule").enabled);
		Assert.Equal(10, Get<Camera_Movement>("Player").speed);
		Assert.True(Get("IngameUI").activeSelf);
		// Leaving the village sets speed 10 and moves the fire wall background 30 to the right.
		Assert.Equal(wall + 30, Get("PauseMenuBG").transform.localPosition.x);
		Transform section = Get("SkyLayer/Section1").transform;
		float x = section.localPosition.x;
		Do("wait 1");
		// A sky section moves 5 in one second, matching the layer's speed of 5.
		Assert.Equal(x - 5, section.localPosition.x, 2);
		int distance = Get<Camera_Movement>("Player").distanceTravelled;
		// About two seconds at speed 10 after the exit gives roughly 20 m, so the range is 18 to
		// 22.
		Assert.InRange(distance, 18, 22);
		Assert.Equal(distance + "m", Get<Text>("DistanceText").text);
	}

	[Fact]
	public void TheSpawnerLaysOutChunksEndToEndAndRenewsThem()
	{
		Begin();
		Do("load Game", "wait 2.5");
		Transform spawner = Get("Spawner").transform;
		Assert.Equal(8, spawner.childCount);
		Assert.Equal("Village(Clone)", spawner.GetChild(0).gameObject.name);
		int[] ids = Enumerable.Range(1, 7).Select(i => spawner.GetChild(i).GetComponent<ChunkID>().chunkID).ToArray();
		for (int i = 1; i < 8; i++)
		{
			Transform before = spawner.GetChild(i - 1), chunk = spawner.GetChild(i);
			// Chunks sit end to end: each centre is the previous centre plus both half-widths. A
			// 30-wide village followed by a 24-wide chunk puts the second centre 27 further on.
			Assert.Equal(before.position.x + Width(before) / 2 + Width(chunk) / 2, chunk.position.x, 3);
			Assert.NotNull(chunk.FindChild("PathDetail"));
			Assert.Null(chunk.FindChild("PathDetailBurnt"));
			Assert.Null(chunk.FindChild("PathDetailBarren"));
			// From the fourth chunk on, no ID repeats any of the three chunks just before it.
			if (i >= 3) Assert.DoesNotContain(ids[i - 1], ids.Take(i - 1).TakeLast(3));
		}
		Transform second = spawner.GetChild(1), third = spawner.GetChild(2), last = spawner.GetChild(7);
		// The second chunk's trigger keeps the village. The third chunk's trigger drops the oldest
		// chunk, so the former second becomes child 0 and a new chunk joins after the old last
		// one.
		Do("touch Capsule Spawner/" + second.gameObject.name + "/onScreen");
		Assert.Equal("Village(Clone)", spawner.GetChild(0).gameObject.name);
		Do("touch Capsule Spawner/" + third.gameObject.name + "/onScreen");
		Assert.Equal(8, spawner.childCount);
		Assert.Same(second, spawner.GetChild(0));
		Assert.Equal(last.position.x + Width(last) / 2 + Width(spawner.GetChild(7)) / 2, spawner.GetChild(7).position.x, 3);
	}

	[Fact]
	public void CheckpointsBringTheNextSectionsAndTheBackgroundFollows()
	{
		Run();
		// Two checkpoint triggers are spaced in time; after the second, newly spawned chunks use
		// the burnt path and the layers switch to their "2-" sprites, with the "3-" ones waiting
		// hidden.
		Do("wait 5.5", "touch Capsule onScreen", "wait 1.5");
		Assert.Equal("volcano0", Get<SpriteRenderer>("Volcano").sprite.name);
		Assert.Equal("volcano1", Get<SpriteRenderer>("NextVolcano").sprite.name);
		Assert.Equal(1, Get<SpriteRenderer>("Volcano").color.a);
		Assert.Equal("SkyLayer1-0", Get<SpriteRenderer>("SkyLayer/Section0").sprite.name);
		Transform spawner = Get("Spawner").transform;
		Do("wait 3.5", "touch Capsule onScreen", "touch Capsule Spawner/" + spawner.GetChild(2).gameObject.name + "/onScreen");
		Assert.NotNull(spawner.GetChild(7).FindChild("PathDetailBurnt"));
		Assert.Null(spawner.GetChild(7).FindChild("PathDetail"));
		Do("wait 4.5");
		Assert.Equal("volcano1", Get<SpriteRenderer>("Volcano").sprite.name);
		foreach (string layer in layers)
		{
			Assert.Equal(layer + "2-0", Get<SpriteRenderer>(layer + "/Section0").sprite.name);
			Assert.Equal(layer + "3-0", Get<SpriteRenderer>(layer + "/NextSection/Next0").sprite.name);
			Assert.False(Get<SpriteRenderer>(layer + "/NextSection/Next0").enabled);
		}
		// After wrapping, every sky section stays between -40 and 80.
		Assert.All(Enumerable.Range(0, 3), i => Assert.InRange(Get("SkyLayer/Section" + i).transform.localPosition.x, -40, 80));
	}

	[Fact]
	public void TheFireWallStandsAtItsScreenXOnTheBottomEdge()
	{
		Begin();
		Do("load Game", "wait 0.1");
		// 1280 / 26 is integer division, giving screen x 49; the wall stands 5 above the bottom
		// edge at that x.
		Vector3 corner = Camera.main.ScreenPointToRay(new Vector3(1280 / 26, 0, 0)).origin;
		Assert.Equal(corner.x, At("FireWall").x, 3);
		Assert.Equal(corner.y + 5, At("FireWall").y, 3);
	}
}
