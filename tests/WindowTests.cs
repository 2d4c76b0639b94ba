/*
 * Tests for the menu, quit and link windows, each on a fresh Table. They check which windows are
 * on screen, the engine's quit flag, and the sound and OpenURL lines the game prints.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class WindowTests {
	[Theory]
	[InlineData("ko_KR.UTF-8", "KoreanRule", "EnglishRule")]
	[InlineData("en_US.UTF-8", "EnglishRule", "KoreanRule")]
	public void Menu_ShowsTheRulesInTheSystemLanguage_AndResumeClosesIt(string lang, string shown, string hidden) {
		// LANG is process-wide, so it is restored in finally even when an assertion fails.
		string before = Environment.GetEnvironmentVariable("LANG");
		Environment.SetEnvironmentVariable("LANG", lang);
		try {
			Table t = new Table();
			Assert.False(t.OnScreen("MenuWindow"));
			t.Do("click menuBtn");
			Assert.True(t.OnScreen(shown));
			Assert.False(t.OnScreen(hidden));
			t.Do("click resumeBtn");
			Assert.False(t.OnScreen("MenuWindow"));
		} finally {
			Environment.SetEnvironmentVariable("LANG", before);
		}
	}

	[Fact]
	public void MenuSoundButton_SilencesSoundEffects_AndNamesWhatItWillDo() {
		Table t = new Table();
		tk2dTextMesh label = GameObject.Find("MenuWin").GetComponent<MenuWin>().soundBtnName;
		t.Do("click menuBtn");
		// The label names what the button will do, so it reads "Sound Off" while sound is on.
		Assert.Equal("Sound Off", label.shownText);
		// This baseline must not grow while sound is off, even through a two-player deal and 5 s
		// of play.
		int sounds = t.Count(" plays ");
		t.Do("click soundBtn", "click resumeBtn", "click player2Btn", "wait 5");
		Assert.Equal(sounds, t.Count(" plays "));
		t.Do("click menuBtn");
		Assert.Equal("Sound On", label.shownText);
		t.Do("click soundBtn");
		Assert.Equal("Sound Off", label.shownText);
		// Turning sound back on is followed by exactly one play.
		Assert.Equal(sounds + 1, t.Count(" plays "));
	}

	[Fact]
	public void Escape_OpensTheQuitWindow_NoClosesIt_YesQuits() {
		Table t = new Table();
		Assert.False(t.OnScreen("QuitWindow"));
		t.Do("key escape");
		Assert.True(t.OnScreen("QuitWindow"));
		t.Do("click noBtn");
		Assert.False(t.OnScreen("QuitWindow"));
		Assert.False(Engine.quitRequested);
		t.Do("key escape", "click yesBtn");
		Assert.True(Engine.quitRequested);
		// The flag is static; it is reset so later tests start with it clear.
		Engine.quitRequested = false;
	}

	[Fact]
	public void More_AndThePlayAgainBoxAppButtons_OpenTheirStoreLinks() {
		Table t = new Table();
		t.Do("click moreBtn");
		Assert.Equal(1, t.Count("OpenURL: http://play.google.com/store/search?q=pub:"));
		t.ComputerWins();
		t.Do("click tamonBtn", "click eggmonBtn", "click makeupBtn", "click demoBtn");
		// Distinct ids mean the four buttons must open four different store pages.
		string[] ids = Regex.Matches(t.Output.ToString(), @"OpenURL: market://details\?id=(\S+)")
			.Select(m => m.Groups[1].Value).Distinct().ToArray();
		Assert.Equal(4, ids.Length);
	}
}
