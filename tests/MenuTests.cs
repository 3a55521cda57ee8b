/*
 * Drives the Game scene with Play's typed commands, checking the pause menu, the settings, credits
 * and death panels, the death screen's figures, restarting, the music and effects toggles, and
 * sign-in. Most tests start with Run, which finishes the intro and leaves the village. They then
 * click, wait and touch, and read object state, PlayerPrefs and the captured console output.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
	/// <summary>
	/// The asserts treat a panel's local y of 0 as in view and 720 as out of view.
	/// </summary>
	static float Y(string name) => Get(name).transform.localPosition.y;

	[Fact]
	public void ThePauseButtonStopsTimeAndSlidesTheMenuInAndOut()
	{
		Run();
		Do("wait 1");
		Transform menu = Get("PauseMenuBG").transform;
		float x = menu.localPosition.x;
		// After two pause clicks in a row the game is still paused, as the asserts below require.
		Do("click PauseButton PauseGame", "click PauseButton PauseGame");
		float player = At("Player").x;
		Assert.Equal("play", Get<Image>("PauseButton").sprite.name);
		Assert.Equal(0, Time.timeScale);
		Assert.True(Get<Image>("DarkScreen").enabled);
		Assert.False(Get("IngameUI").activeSelf);
		Assert.False(Get<Animator>("FireWall").enabled);
		Assert.False(Get("Collider").activeSelf);
		Do("wait 1");
		// The menu has slid 160 to the right in one second even though Time.timeScale is 0, while
		// the player has not moved.
		Assert.Equal(x + 160, menu.localPosition.x);
		Assert.Equal(player, At("Player").x);
		// Pressing pause with Settings open resumes: the icon goes back to "pause" and Settings
		// slides out at once. Time stays stopped until the menu has slid back a second later.
		Do("click EventSystem Settings", "wait 1.3", "click PauseButton PauseGame");
		Assert.Equal("pause", Get<Image>("PauseButton").sprite.name);
		Assert.Equal(720, Y("Settings UI/Panel"));
		Assert.Equal(0, Time.timeScale);
		Do("wait 1");
		Assert.Equal(x, menu.localPosition.x);
		Assert.Equal(1, Time.timeScale);
		Assert.True(Get("IngameUI").activeSelf);
		Assert.True(At("Player").x > player);
	}

	[Fact]
	public void MenuPanelsSlideInOneAtATime()
	{
		Run();
		// Opening Settings takes 1.3 s to bring its panel to 0. Opening Credits sends Settings
		// back to 720, and clicking Credits again leaves it shown.
		Do("click PauseButton PauseGame", "wait 1", "click EventSystem Settings", "wait 1.3");
		Assert.Equal(0, Y("Settings UI/Panel"));
		Do("click EventSystem Credits", "wait 1.3");
		Assert.Equal(0, Y("CreditsUI/Panel"));
		Assert.Equal(720, Y("Settings UI/Panel"));
		Do("click EventSystem Credits", "wait 1.3");
		Assert.Equal(0, Y("CreditsUI/Panel"));
		Do("click EventSystem MenuButtonClick");
		Assert.Contains("Capsule plays click", Output);
	}

	[Fact]
	public void DeathShowsTheRunOnTheDeathScreenAndReportsIt()
	{
		Run();
		// Signing in first lets the leaderboard call appear. Two pickups give 30 = 10 + 2 × 10 and
		// a max combo of 2; the combo grows per pickup, as in RunnerTests, where five pickups give
		// 150.
		Do("click LogInOutButton LogInOrOut", "touch Capsule MiniPickup", "touch Capsule MiniPickup", "wait 2", "touch Capsule Death");
		int distance = Get<Camera_Movement>("Player").distanceTravelled;
		Do("wait 1.2");
		// Time still runs 1.2 s after death; by 2.7 s it has stopped and the death panel is in
		// view.
		Assert.Equal(1, Time.timeScale);
		Do("wait 0.8", "click EventSystem Settings", "wait 0.7");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(0, Y("DeathUI/Panel"));
		Assert.Equal(720, Y("Settings UI/Panel"));
		Assert.Equal("Score: 30", Get<Text>("DeathUI/Panel/Score").text);
		Assert.Equal("Distance: " + distance + "m", Get<Text>("DeathUI/Panel/Distance").text);
		Assert.Equal("Max Combo: 2", Get<Text>("MaxMultiText").text);
		Assert.False(Get("IngameUI").activeSelf);
		Do("click EventSystem ShowDistanceLB");
		Assert.Contains("Leaderboard YOUR_DISTANCE_LEADERBOARD_ID: best " + distance, Output);
	}

	[Fact]
	public void RestartReloadsAFreshRunAndTheMusic()
	{
		Run();
		GameObject spawner = Get("Spawner");
		// Reset reloads Game: a new Spawner with 8 chunks, and score and distance back to 0. The
		// start clip has played twice, once in the intro and once on restart, and the loop follows
		// five seconds later.
		Do("touch Capsule MiniPickup", "wait 1", "touch Capsule Death", "wait 3", "click ResetLevel Reset");
		Assert.Equal(1, Time.timeScale);
		Assert.NotSame(spawner, Get("Spawner"));
		Assert.Equal(8, Get("Spawner").transform.childCount);
		Assert.Equal(0, Get<IngameUIManager>("IngameUI").score);
		Assert.Equal(0, Get<Camera_Movement>("Player").distanceTravelled);
		Assert.Equal(2, Count("MusicManager plays start"));
		Do("wait 5");
		Assert.Contains("MusicManager plays loop", Output);
	}

	[Fact]
	public void TheMusicToggleMutesAndTheMuteHoldsOverARestart()
	{
		Run();
		Assert.True(Get<Toggle>("MusicToggle").isOn);
		Do("click MusicToggle MusicToggle");
		// Turning the toggle off writes 0 to musicEnabled and mutes the source. After a restart
		// the toggle still reads off and the start clip plays muted.
		Assert.Equal(0, PlayerPrefs.GetInt("musicEnabled"));
		Assert.True(Get<AudioSource>("MusicManager").mute);
		Do("click ResetLevel Reset", "wait 0.1");
		Assert.False(Get<Toggle>("MusicToggle").isOn);
		Assert.Contains("MusicManager plays start (muted)", Output);
		Do("click MusicToggle MusicToggle");
		Assert.Equal(1, PlayerPrefs.GetInt("musicEnabled"));
		Assert.False(Get<AudioSource>("MusicManager").mute);
	}

	[Fact]
	public void TheMusicToggleKeepsItsSettingWhereNoMusicPlays()
	{
		// Game is loaded without the intro, so no MusicManager exists; the toggle still saves its
		// setting.
		Do("load Game", "wait 0.1", "click MusicToggle MusicToggle");
		Assert.Equal(0, PlayerPrefs.GetInt("musicEnabled"));
	}

	[Fact]
	public void TheEffectsToggleSilencesEveryEffect()
	{
		Run();
		Toggle toggle = Get<Toggle>("EffectsToggle");
		Assert.True(toggle.isOn);
		// With effects off, none of the pickup, menu click or collision sounds appears in the
		// output.
		Do("click EffectsToggle SoundEffectsToggle", "touch Capsule MiniPickup", "click EventSystem MenuButtonClick", "touch Capsule Rock");
		Assert.False(toggle.isOn);
		Assert.Equal(0, PlayerPrefs.GetInt("soundEffectsEnabled"));
		Assert.DoesNotContain("Capsule plays", Output);
		Do("wait 0.5", "click EffectsToggle SoundEffectsToggle", "touch Capsule MiniPickup");
		Assert.Equal(1, PlayerPrefs.GetInt("soundEffectsEnabled"));
		Assert.Contains("Capsule plays pickup", Output);
	}

	[Fact]
	public void GooglePlaySignsInAndOutAndShowsBoardsOnlyWhenSignedIn()
	{
		Run();
		Text button = Get<Text>("LogInOutButton/Label");
		Assert.Equal("Sign In", button.text);
		Do("click EventSystem ShowScoreLB");
		Assert.DoesNotContain("Leaderboard", Output);
		// A score sent while signed out: after signing in, showing the score board does not print
		// it.
		Get<GooglePlayManagement>("EventSystem").UpdateScore(987654, 0);
		Do("click LogInOutButton LogInOrOut");
		Assert.Equal("Sign Out", button.text);
		Assert.Contains("logged in", Output);
		Do("click EventSystem ShowScoreLB");
		Assert.Contains("Leaderboard YOUR_SCORE_LEADERBOARD_ID", Output);
		Assert.DoesNotContain("987,654", Output);
		// The sign-in survives a reset, and a further click signs out again.
		Do("click ResetLevel Reset", "wait 0.1");
		Assert.Equal("Sign Out", Get<Text>("LogInOutButton/Label").text);
		Do("click LogInOutButton LogInOrOut");
		Assert.Equal("Sign In", Get<Text>("LogInOutButton/Label").text);
	}
}
