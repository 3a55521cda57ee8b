/*
 * Covers what happens before a run: the intro's timed pages, its fade and taps, sign-in and
 * loading Game; the menu logo and its tap; and the music's switch from the start clip to the loop,
 * which carries into Game and respects a saved mute. Timings are driven by "wait" commands.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : Play
{
	[Fact]
	public void TheIntroStoryTurnsItsPagesThenSignsInAndLoadsTheGame()
	{
		Begin();
		Assert.False(Get("Page").activeSelf);
		Do("wait 2");
		Assert.True(Get("Page").activeSelf);
		Do("wait 1.5");
		Assert.Equal(0, Get<CanvasRenderer>("StudioLogo").GetAlpha());
		Do("down 640 360", "up", "wait 1.5");
		// Each page turn moves the story 800 pixels left.
		Assert.Equal(-800, Get("Story").transform.localPosition.x);
		Do("wait 0.6", "wait 1.5");
		Assert.Equal(-1600, Get("Story").transform.localPosition.x);
		Text text = Get<Text>("StoryText");
		Do("down 640 360", "up");
		Assert.Equal("Loading", text.text);
		// Sign-in is logged immediately before Game loads.
		Assert.Contains("logged in\nLoaded scene Game", Output);
	}

	[Fact]
	public void TheMenuCentersItsLogoAndATapLoadsTheGame()
	{
		Do("load Menu", "wait 0.1");
		Assert.Equal(new Vector3(0, 1, 0), At("Logo"));
		Assert.Equal(0.7f, Get("Logo").transform.localScale.x);
		Do("down 640 360");
		Assert.Contains("Loaded scene Game", Output);
	}

	[Fact]
	public void TheMusicSwitchesToItsLoopAndPlaysOnIntoTheGame()
	{
		Begin();
		Assert.Contains("MusicManager plays start", Output);
		Do("wait 4.8");
		AudioSource music = Get<AudioSource>("MusicManager");
		Assert.Equal("start", music.clip.name);
		Do("wait 0.2");
		Assert.Equal("loop", music.clip.name);
		Assert.True(music.loop);
		Do("load Game", "wait 1");
		// The music object survives the load: it is the same AudioSource, still playing.
		Assert.Same(music, Get<AudioSource>("MusicManager"));
		Assert.True(music.isPlaying);
	}

	[Fact]
	public void TheMusicStartsMutedWhenItWasTurnedOff()
	{
		// The setting is saved before the intro loads, so both the start clip and the loop play
		// muted.
		PlayerPrefs.SetInt("musicEnabled", 0);
		Begin();
		Assert.True(Get<AudioSource>("MusicManager").mute);
		Do("wait 5");
		Assert.Contains("MusicManager plays loop (muted)", Output);
	}
}
