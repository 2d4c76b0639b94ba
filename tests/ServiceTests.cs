/*
 * Tests for MusicPlayer's sound cache, its music switching and Bullet's motion. Each check counts
 * lines printed to the console, which the constructor redirects into output. The constructor also
 * re-initializes MusicPlayer and, through reflection, empties its private static clip cache, so
 * every test starts with no loaded clips.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ServiceTests {
	private readonly StringWriter output = new StringWriter();

	public ServiceTests() {
		// Redirected first, so every line printed during this test lands in output.
		Console.SetOut(output);
		// The cache is static; without clearing it, a clip loaded by an earlier test would skip
		// its "Add to cash!" line and throw off the counts.
		MusicPlayer.Init();
		((IDictionary)typeof(MusicPlayer).GetField("clip_cashes", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
	}

	private int Count(string text) {
		// Regex.Escape makes the text match literally, so dots or question marks in it count as
		// written.
		return Regex.Matches(output.ToString(), Regex.Escape(text)).Count;
	}

	[Fact]
	public void PlaySound_LoadsAClipOnce_CachesAMissingOneAsNull_AndPlaysOnlyWhileSoundIsOn() {
		MusicPlayer.PlaySound("win");
		MusicPlayer.PlaySound("win");
		// The second call is served from the cache: one load, two plays.
		Assert.Equal(1, Count("Add to cash! win"));
		Assert.Equal(2, Count("SoundAudio plays win"));
		MusicPlayer.PlaySound("nothing");
		MusicPlayer.PlaySound("nothing");
		// A clip that fails to load is still cached, as a null, so it is loaded once and never
		// plays.
		Assert.Equal(1, Count("Add to cash! nothing"));
		Assert.Equal(0, Count("plays nothing"));
		AudioSource sound = GameObject.Find("SoundAudio").GetComponent<AudioSource>();
		MusicPlayer.PlaySound("win");
		MusicPlayer.StopSound();
		Assert.False(sound.isPlaying);
		MusicPlayer.SoundOn = false;
		MusicPlayer.PlaySound("win");
		// With SoundOn false nothing plays, so the count stays at two earlier plays plus the one
		// before StopSound: three.
		Assert.Equal(3, Count("SoundAudio plays win"));
	}

	[Fact]
	public void PlaySound_WithACount_PlaysTheClipThatManyTimes_DurationApart() {
		// Plays come 0.5 s apart: the first at once, the second at 0.5 s, the third by 1.0 s;
		// running 2 s shows no fourth.
		MusicPlayer.PlaySound((AudioClip)Resources.Load("Sounds/add"), 3, 0.5f);
		Assert.Equal(1, Count("plays add"));
		Engine.Run(0.5f);
		Assert.Equal(2, Count("plays add"));
		Engine.Run(2f);
		Assert.Equal(3, Count("plays add"));
	}

	[Fact]
	public void PlayMusic_SwitchesOnlyWhenNonePlaysOrTheClipDiffers() {
		AudioSource music = GameObject.Find("MusicAudio").GetComponent<AudioSource>();
		MusicPlayer.StopMusic();
		MusicPlayer.PlayMusic("win");
		// The same clip already playing is not restarted.
		MusicPlayer.PlayMusic("win");
		Assert.Equal(1, Count("MusicAudio plays win"));
		// A different clip switches; passing false turns looping off.
		MusicPlayer.PlayMusic("lose", false);
		Assert.Equal(1, Count("MusicAudio plays lose"));
		Assert.False(music.loop);
		MusicPlayer.StopMusic();
		Assert.False(music.isPlaying);
		MusicPlayer.ReplayMusic();
		Assert.Equal(2, Count("MusicAudio plays lose"));
		MusicPlayer.ClearMusicClip();
		Assert.Null(music.clip);
		MusicPlayer.MusicOn = false;
		MusicPlayer.PlayMusic("win");
		// With MusicOn false, no new play is printed.
		Assert.Equal(1, Count("MusicAudio plays win"));
	}

	[Fact]
	public void Bullet_MovesForward08UnitsASecond_AndIsDestroyedAfterTwoSeconds() {
		GameObject go = new GameObject("Bullet");
		go.AddComponent<Bullet>();
		Engine.Run(1f);
		// One second at 0.8 units a second gives z = 0.8, compared to two decimals.
		Assert.Equal(0.8, go.transform.position.z, 2);
		// 2.1 s in total passes the two-second lifetime.
		Engine.Run(1.1f);
		Assert.Null(GameObject.Find("Bullet"));
	}
}
