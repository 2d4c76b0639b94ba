using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// GameScene loaded as the start program loads it, with a fixed seed, and driven through the start
/// program's typed commands; what the game prints is kept in Output.
/// </summary>
public class Table {
	public readonly StringWriter Output = new StringWriter();
	public readonly OneCardGame Game;

	public Table(int seed = 1) {
		Console.SetOut(Output);
		UnityEngine.Random.InitState(seed);
		Program.Start();
		Game = GameObject.Find("OneCardGame").GetComponent<OneCardGame>();
	}

	public List<string[]> Deck {
		get { return (List<string[]>)typeof(CardDeck).GetField("cardList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game.cardDeck); }
	}

	public string Top { get { return Game.cardStack.topCardImg.spriteName; } }
	public string Led { get { return Game.msg.shownText; } }

	public void Do(params string[] commands) {
		foreach (string command in commands) {
			Program.Execute(command);
		}
	}

	public static string[] Parse(string card) {
		int split = card.StartsWith("joker") ? 5 : 1;
		return new string[] { card.Substring(0, split), card.Substring(split) };
	}

	public bool OnScreen(string name) {
		return GameObject.Find(name) != null;
	}

	public int Count(string text) {
		return Regex.Matches(Output.ToString(), Regex.Escape(text)).Count;
	}

	/// <summary>
	/// Stacks the deck so that the button's game deals these hands (the user's first, then the
	/// computers' in turn order), turns up the pile card and then draws the next ones; starts it.
	/// </summary>
	public void Begin(string button, string pile, string[][] hands, params string[] next) {
		List<string> order = new List<string>();
		for (int k = 0; k < hands[0].Length; k++) {
			order.AddRange(hands.Select(hand => hand[k]));
		}
		order.Add(pile);
		order.AddRange(next);
		List<string[]> deck = Deck;
		for (int i = order.Count - 1; i >= 0; i--) {
			string[] card = deck.Single(c => c[0] + c[1] == order[i]);
			deck.Remove(card);
			deck.Insert(0, card);
		}
		Do("click " + button, "wait 5");
	}

	/// <summary>
	/// The computer wins a two-player game by playing its kings and jacks in a row, after the user
	/// has drawn once.
	/// </summary>
	public void ComputerWins() {
		Begin("player2Btn", "h3", new[] { new[] { "c9", "c8", "c6", "c5", "d9", "d8", "s9" },
			new[] { "hk", "sk", "ck", "dk", "dj", "sj", "hj" } });
		Do("touch -1.5 0");
		WaitUntil(() => Led == "Lose...");
	}

	/// <summary>
	/// The user's card image showing that card.
	/// </summary>
	public GameObject Card(string card) {
		return Engine.Objects.Single(o => o.name == "Player1Card" && o.activeInHierarchy
			&& o.GetComponent<tk2dSprite>().spriteName == card);
	}

	/// <summary>
	/// Presses the user's card at its visible left edge and moves it over the pile, without
	/// letting go.
	/// </summary>
	public void Hold(string card) {
		EasyTouch.TouchStart(new Vector2(Card(card).transform.position.x - 0.4f, -6f));
		EasyTouch.TouchDown(new Vector2(1.5f, 0f));
	}

	/// <summary>
	/// Drags the user's card from its visible left edge to the point (the pile by default).
	/// </summary>
	public void Play(string card, string to = "1.5 0") {
		GameObject img = Card(card);
		Do(string.Format(CultureInfo.InvariantCulture, "drag {0} -6 {1}", img.transform.position.x - 0.4f, to));
	}

	/// <summary>
	/// Runs the game until the player's next turn has begun: its dock goes dark, if it is lit, and
	/// lights again; then half a second more, for the hand to settle.
	/// </summary>
	public void NextTurnOf(Player p) {
		WaitUntil(() => !p.dockImgActived.activeSelf);
		WaitUntil(() => p.dockImgActived.activeSelf);
		Do("wait 0.5");
	}

	/// <summary>
	/// Runs the game a tenth of a second at a time until the condition holds, for at most a minute.
	/// </summary>
	public void WaitUntil(Func<bool> condition) {
		for (int i = 0; i < 600 && !condition(); i++) {
			Do("wait 0.1");
		}
		Assert.True(condition());
	}
}
