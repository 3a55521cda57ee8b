/*
 * Exercises the runner's controls and hits in a started run: taps, swipes, ducking, freeing the
 * friend, pickups and combos, knockback and the kill wall, lava and death, fireball flight, and
 * the random looks of spawned obstacles. Touches are sent as screen pixels at the capsule's
 * position, and results are read from animator flags, rigidbody velocity, colliders, scores and
 * the sound lines in the output.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunnerTests : Play
{
	/// <summary>
	/// Turns an offset in pixels into a "move" command to the capsule's screen point plus that
	/// offset.
	/// </summary>
	static string Swipe(float dx, float dy) => "move " + Screen("Capsule", dx, dy);

	[Fact]
	public void ATapOnTheRunnerJumpsAndItLands()
	{
		Run();
		// A 60-pixel drag up does not jump; half a second later a plain tap on the runner does.
		Do("down " + Screen("Capsule"), Swipe(0, 60), "up");
		Assert.False(Param("Capsule", "Jump"));
		Do("wait 0.5", "down " + Screen("Capsule"), "up");
		Assert.True(Param("Capsule", "Jump"));
		Assert.Equal(8, Get<Rigidbody2D>("Capsule").velocity.y);
		Do("wait 0.3", "down " + Screen("Capsule"), "up");
		Assert.Equal(8, Get<Rigidbody2D>("Capsule").velocity.y);
		Do("wait 0.5");
		Assert.False(Param("Capsule", "Jump"));
		// Once landed, both the Jump and Falling flags are off.
		Assert.False(Param("Capsule", "Falling"));
	}

	[Fact]
	public void ASwipeUpInAGeyserJumpsBig()
	{
		Run();
		// A 100-pixel swipe up jumps only inside a geyser, and there at velocity 16, twice a tap's
		// 8, with steam and the geyser sound.
		Do("down " + Screen("Capsule"), Swipe(0, 100), "up");
		Assert.False(Param("Capsule", "Jump"));
		Do("touch Capsule Geyser", "down " + Screen("Capsule"), Swipe(0, 100), "up");
		Assert.True(Param("Capsule", "Jump"));
		Assert.Equal(16, Get<Rigidbody2D>("Capsule").velocity.y);
		Assert.True(Get("Geyser/Steam").activeSelf);
		Assert.Contains("Capsule plays geyser", Output);
	}

	[Fact]
	public void ASwipeDownDucksUntilTheFingerLifts()
	{
		Run();
		BoxCollider2D body = Get<BoxCollider2D>("Capsule");
		Do("down " + Screen("Capsule"), Swipe(0, -100), "wait 0.1");
		Assert.True(Param("Capsule", "Ducking"));
		// Ducking halves the height from 1.4 to 0.7 and lowers the offset by 0.35, so the bottom
		// edge stays at -0.7.
		Assert.Equal(new Vector2(1, 0.7f), body.size);
		Assert.Equal(new Vector2(0.5f, -0.35f), body.offset);
		Do("up");
		Assert.False(Param("Capsule", "Ducking"));
		Assert.Equal(new Vector2(1, 1.4f), body.size);
		Assert.Equal(new Vector2(0.5f, 0), body.offset);
	}

	[Fact]
	public void ASwipeRightAtACageFreesTheFriend()
	{
		Run();
		float x = At("Friend").x;
		// A swipe right at the cage hides the cage and its collider. The friend turns and runs
		// more than 9 units in half a second, and the score gains 100 (superScore).
		Do("touch Capsule Cage", "down " + Screen("Capsule"), Swipe(100, 0), "up", "wait 0.5");
		Assert.False(Get<SpriteRenderer>("Cage").enabled);
		Assert.False(Get<Collider2D>("Cage").enabled);
		Assert.True(Get<SpriteRenderer>("Friend").flipX);
		Assert.True(Param("Friend", "Run"));
		Assert.True(At("Friend").x > x + 9);
		Assert.Equal(100, Get<IngameUIManager>("IngameUI").score);
		Assert.Contains("Capsule plays vine", Output);
	}

	[Fact]
	public void PickupsRaiseScoreAndComboAndEveryFifthPopsUp()
	{
		Run();
		for (int i = 0; i < 5; i++) Do("touch Capsule MiniPickup");
		IngameUIManager ui = Get<IngameUIManager>("IngameUI");
		// 150 = 10 × (1 + 2 + 3 + 4 + 5): each pickup is worth miniScore times the running combo.
		Assert.Equal(150, ui.score);
		Assert.Equal("150", Get<Text>("Points").text);
		Assert.Equal(5, ui.maxMulti);
		Assert.True(Param("MiniPickup", "Collected"));
		Assert.Equal(5, Count("Capsule plays pickup"));
		Assert.True(Get("Combo UI").activeSelf);
		Assert.Equal("5", Get<Text>("ComboPop").text);
		Do("wait 1");
		// Within a second the combo popup has faded fully, matching fadeTime 1.
		Assert.Equal(0, Get<CanvasRenderer>("ComboPop").GetAlpha());
	}

	[Fact]
	public void ObstaclesKnockTheRunnerBackUntilTheKillWallKillsIt()
	{
		Run();
		Transform runner = Get("Capsule").transform;
		IngameUIManager ui = Get<IngameUIManager>("IngameUI");
		// The knockback equals the world distance between screen x 225 and 165.
		float x = runner.localPosition.x, back = WorldX(225) - WorldX(165);
		Do("touch Capsule MiniPickup", "touch Capsule Rock", "touch Capsule MiniPickup", "wait 0.5");
		Assert.Equal(1, Count("Capsule plays collision"));
		Assert.False(Get<Collider2D>("Rock").enabled);
		Assert.Equal(0, ui.pickupCount);
		// The pickup touched just after the rock adds nothing: the score stays at the first
		// pickup's 10, and the count is 0.
		Assert.Equal(10, ui.score);
		Assert.Equal(x - back, runner.localPosition.x, 3);
		x = runner.localPosition.x;
		Do("touch Capsule Fox", "touch Capsule MiniPickup", "wait 0.5");
		// A fox touched right after the rock neither plays a second collision nor moves the
		// runner, yet its collider is turned off and the next pickup counts.
		Assert.Equal(1, Count("Capsule plays collision"));
		Assert.False(Get<Collider2D>("Fox").enabled);
		Assert.Equal(x, runner.localPosition.x);
		Assert.Equal(1, ui.pickupCount);
		// Up to six spirit hits, 1.6 s apart, until the kill wall's sound appears.
		for (int i = 0; i < 6 && !Output.Contains("killwall"); i++) Do("wait 1.6", "touch Capsule FireSpirit");
		Assert.Contains("Capsule plays killwall", Output);
		Assert.True(Param("Capsule", "Dead"));
	}

	[Fact]
	public void LavaSoundsAndDeathEndsTheRun()
	{
		Run();
		Do("touch Capsule Lava");
		Assert.Contains("Capsule plays jumpLava", Output);
		Do("touch Capsule Death");
		Assert.True(Param("Capsule", "Dead"));
		Assert.Contains("Capsule plays lava", Output);
		Assert.False(Get("PauseButton").activeSelf);
		Assert.Equal(0, Get<Camera_Movement>("Player").speed);
		Assert.False(Get<BackgroundLayer>("SkyLayer").enabled);
		// Death also halts every fireball, the background, the runner's controls and the Player
		// root.
		Assert.All(Host.Matches("FireBall"), ball => Assert.False(ball.GetComponent<FireBall_Movement>().enabled));
		Assert.False(Get<Character_Movement>("Capsule").enabled);
		float x = At("Player").x;
		Do("wait 0.5");
		Assert.Equal(x, At("Player").x);
	}

	[Fact]
	public void FireballsFlyLeftOnlyWhileSeen()
	{
		Run(leave: false);
		Transform ball = Get("FireBall").transform;
		float x = ball.position.x;
		Do("wait 1");
		Assert.Equal(x, ball.position.x);
		Do("touch Capsule VillageExit");
		// Steps frames, up to 90, until the fireball is on screen.
		for (int i = 0; i < 90 && !ball.GetComponent<Renderer>().isVisible; i++) Host.Frame();
		x = ball.position.x;
		Do("wait 0.3");
		// It then flies left at fireBallSpeed 4: 0.3 s × 4 = 1.2 units.
		Assert.Equal(x - 0.3f * 4, ball.position.x, 3);
	}

	[Fact]
	public void SpawnedObstaclesTakeRandomLooksAndDropTheirScripts()
	{
		Begin();
		Do("load Game", "wait 0.1");
		GameObject[] rocks = Host.Matches("Rock").ToArray();
		Assert.All(rocks, rock =>
		{
			bool isRock = rock.GetComponent<SpriteRenderer>().sprite.name == "rock";
			// A stump is mirrored with scale x -1 and uses the second edge collider.
			Assert.Equal(isRock ? 1 : -1, rock.transform.localScale.x);
			Assert.Equal(isRock, rock.GetComponents<EdgeCollider2D>()[0].enabled);
			Assert.Equal(!isRock, rock.GetComponents<EdgeCollider2D>()[1].enabled);
			Assert.Null(rock.GetComponent<RandomPropertiesRocks>());
		});
		Assert.Equal(2, rocks.Select(rock => rock.GetComponent<SpriteRenderer>().sprite.name).Distinct().Count());
		Assert.Equal(new[] { "redFox", "whiteFox" }, Host.Matches("Fox").Select(fox => fox.GetComponent<Animator>().runtimeAnimatorController.name).Distinct().OrderBy(n => n));
		GameObject[] spirits = Host.Matches("FireSpirit").ToArray();
		Assert.All(spirits, spirit =>
		{
			bool second = spirit.GetComponent<Animator>().runtimeAnimatorController.name == "fireSpirit2";
			// The second spirit look sits 0.2 higher and lowers its collider by 0.2, so the
			// collider stays at world y -5.8.
			Assert.Equal(second ? -5.6f : -5.8f, spirit.transform.localPosition.y, 3);
			Assert.Equal(second ? -0.2f : 0, spirit.GetComponent<BoxCollider2D>().offset.y, 3);
			Assert.Null(spirit.GetComponent<RandomPropertiesFireSpirits>());
		});
		// With seed 1, both flip values occur among the spirits and among the fireballs.
		Assert.Equal(2, spirits.Select(spirit => spirit.GetComponent<SpriteRenderer>().flipX).Distinct().Count());
		Assert.Equal(2, Host.Matches("FireBall").Select(ball => ball.GetComponent<SpriteRenderer>().flipY).Distinct().Count());
	}
}
