using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests {
	/// <summary>
	/// With h3 turned up, h4 is the only card of UserHand that can be played, and only on shape. No
	/// card of ComHand shares a shape or number with h3 or h4, so a computer holding it can only
	/// draw.
	/// </summary>
	private static readonly string[] UserHand = { "c9", "h4", "c8", "c6", "c5", "d9", "d8" };
	private static readonly string[] ComHand = { "s9", "s8", "s6", "d6", "d5", "s5", "c7" };

	[Fact]
	public void Start_ShowsTheMainPage_OverAShuffledDeckOf54_AndLoadsTheAd() {
		Table t = new Table();
		Assert.True(t.OnScreen("player2Btn") && t.OnScreen("player3Btn") && t.OnScreen("player4Btn") && t.OnScreen("moreBtn"));
		// 54 distinct names: 52 other cards plus joker1 and joker2.
		Assert.Equal(54, t.Deck.Select(c => c[0] + c[1]).Distinct().Count());
		Assert.NotEqual("joker1 joker2 ca c2", string.Join(" ", t.Deck.Take(4).Select(c => c[0] + c[1])));
		Assert.False(t.OnScreen("StackTopCard"));
		Assert.Equal("Player4", t.Game.player4.nicknameTextMesh.shownText);
		// The ad is loaded once at start; the next test checks that it is shown once when a game
		// begins.
		Assert.Equal(1, t.Count("interstitial ad loaded"));
	}

	[Theory]
	[InlineData("player2Btn", 2, 7)]
	[InlineData("player4Btn", 4, 5)]
	public void NewGame_DealsTheHands_TurnsUpACard_ShowsTheAd_AndTheUserPlaysFirst(string button, int players, int cards) {
		Table t = new Table();
		// Half a second in, the one-card button is already up; by 5 s in all, the deal is done.
		t.Do("click " + button, "wait 0.5");
		Assert.True(t.OnScreen("oneCardBtn"));
		t.Do("wait 4.5");
		Player[] seats = players == 2 ? new[] { t.Game.player1, t.Game.player3 }
			: new[] { t.Game.player1, t.Game.player2, t.Game.player3, t.Game.player4 };
		Assert.All(seats, p => Assert.Equal(cards, p.CardCnt));
		// The deck loses the dealt cards and the turned-up one: 54 - 2*7 - 1 = 39 with two
		// players, 54 - 4*5 - 1 = 33 with four.
		Assert.Equal(54 - players * cards - 1, t.Deck.Count);
		Assert.True(t.OnScreen("StackTopCard"));
		Assert.False(t.OnScreen("MainPage"));
		Assert.True(t.Game.player1.dockImgActived.activeSelf);
		Assert.Equal(1, t.Count("interstitial ad shown"));
		// Two players sit at player1 and player3; player2's seat stays empty, and player3 shows
		// the name Player2.
		if (players == 2) {
			Assert.Equal(0, t.Game.player2.CardCnt);
			Assert.Equal("Player2", t.Game.player3.nicknameTextMesh.shownText);
		}
	}

	[Fact]
	public void UserDrag_RedOrGreenOverTheZone_RefusedOrMissedCardGoesBack_PlayableOneIsPlayed() {
		Table t = new Table();
		t.Begin("player2Btn", "h3", new[] { UserHand, ComHand });
		// c9 matches neither the shape nor the number of h3, so holding it turns the zone red and
		// dropping it there sends it back.
		Vector3 home = t.Card("c9").transform.position;
		t.Hold("c9");
		Assert.True(t.OnScreen("DropZoneRed"));
		EasyTouch.TouchUp(new Vector2(1.5f, 0f));
		Assert.Equal(home.x, t.Card("c9").transform.position.x);
		Assert.False(t.OnScreen("DropZoneRed"));

		// (0, -3) lies outside the drop zone, which spans x 0.3 to 2.7 and y -1.6 to 1.6, so even
		// a playable card returns to the hand.
		t.Play("h4", "0 -3");
		t.Do("wait 0.5");
		Assert.Equal(7, t.Game.player1.CardCnt);
		t.Hold("h4");
		Assert.True(t.OnScreen("DropZoneGreen"));
		EasyTouch.TouchUp(new Vector2(1.5f, 0f));
		t.NextTurnOf(t.Game.player3);
		Assert.Equal("h4", t.Top);
		Assert.Equal(6, t.Game.player1.CardCnt);
	}

	[Fact]
	public void TappingTheDeck_DrawsOne_OrThePendingAttack_AndEndsTheTurn() {
		Table t = new Table();
		t.Begin("player2Btn", "h3", new[] { UserHand, new[] { "h2", "s8", "s6", "d6", "d5", "s5", "c7" } });
		// (-1.5, 0) is the deck. One draw makes 8 cards and passes the turn; the computer then
		// answers with h2, an attack of 2 shown on the LED.
		t.Do("touch -1.5 0", "wait 1.5");
		Assert.Equal(8, t.Game.player1.CardCnt);
		Assert.True(t.Game.player3.dockImgActived.activeSelf);
		t.NextTurnOf(t.Game.player1);
		Assert.Equal("score: 2", t.Led);
		// Tapping the deck under an attack draws its total, 8 + 2 = 10, and clears the LED.
		t.Do("touch -1.5 0", "wait 2");
		Assert.Equal(10, t.Game.player1.CardCnt);
		Assert.Equal("", t.Led);
	}

	[Fact]
	public void Computer_PlaysItsFirstPlayableCard_ElseDraws() {
		Table t = new Table();
		// On h3 the first playable card is h5, the only h in this hand, which holds no 3. After
		// it, nothing left shares h or 5, so on its next turn the computer draws: 6 cards, then 7.
		t.Begin("player2Btn", "h3", new[] { UserHand, new[] { "s9", "h5", "s8", "s6", "d6", "c7", "s4" } });
		t.Do("touch -1.5 0");
		t.NextTurnOf(t.Game.player1);
		Assert.Equal("h5", t.Top);
		Assert.Equal(6, t.Game.player3.CardCnt);
		t.Do("touch -1.5 0");
		t.NextTurnOf(t.Game.player1);
		Assert.Equal("h5", t.Top);
		Assert.Equal(7, t.Game.player3.CardCnt);
	}

	[Fact]
	public void Attacks_AddUp_WhileDefended_AndWhoCannotDefendDrawsTheTotal() {
		Table t = new Table();
		t.Begin("player2Btn", "h3", new[] { new[] { "h2", "c9", "joker1", "c8", "c6", "c5", "d9" },
			new[] { "ha", "s9", "s8", "s6", "d6", "d5", "s4" } });
		// Trace: h2 starts an attack of 2; the computer defends with ha, adding 3 for 5; joker1
		// adds 5 for 10. The computer's s9 s8 s6 d6 d5 s4 cannot defend, so its 6 cards become 16
		// and the attack is cleared.
		t.Play("h2");
		t.Do("wait 1.5");
		Assert.Equal("score: 2", t.Led);
		Assert.True(t.OnScreen("StackRed"));
		t.NextTurnOf(t.Game.player1);
		Assert.Equal("score: 5", t.Led);
		t.Play("joker1");
		t.WaitUntil(() => t.Led == "score: 10");
		t.NextTurnOf(t.Game.player1);
		Assert.Equal(16, t.Game.player3.CardCnt);
		Assert.Equal("", t.Led);
		Assert.False(t.OnScreen("StackRed"));
	}

	[Fact]
	public void Seven_TheUserPicksTheShape_AComputerTakesItsFirstNonJokerShape() {
		Table t = new Table();
		t.Begin("player2Btn", "h3", new[] { new[] { "h7", "c9", "c8", "c6", "c5", "d9", "d8" },
			new[] { "d5", "c7", "joker1", "s4", "s9", "s8", "s6" } });
		// Clicking cBtn sets the target shape to c, shown as dot_h then dot_c. The computer plays
		// c7, its first card of shape c or number 7 (d5 is neither). As c7 is itself a 7, the
		// computer picks d, the shape of d5, its first remaining non-joker card.
		t.Play("h7");
		t.WaitUntil(() => t.OnScreen("ShapeWindow"));
		Assert.Equal("7: Change Color", t.Led);
		Assert.True(t.OnScreen("StackYellow"));
		t.Do("click cBtn");
		Assert.Equal("->", t.Led);
		Assert.Equal("dot_h dot_c", t.Game.dotImg1.spriteName + " " + t.Game.dotImg2.spriteName);
		t.WaitUntil(() => t.Game.dotImg2.spriteName == "dot_d");
		Assert.Equal("c7", t.Top);
		Assert.Equal("dot_c", t.Game.dotImg1.spriteName);
	}

	[Fact]
	public void KingPlaysAgain_JackSkipsTheNext_QueenTurnsBack() {
		Table t = new Table();
		t.Begin("player4Btn", "h3", new[] { new[] { "hk", "hj", "hq", "h4", "h5" },
			new[] { "d3", "d4", "d5", "d6", "d8" }, new[] { "c3", "c4", "c5", "c6", "c8" },
			new[] { "s3", "s4", "s5", "s6", "s8" } }, "c9", "s9");
		// Turns go player1, player2, player3, player4. K keeps the turn with player1. J skips
		// player2, so player3 moves while player2 keeps 5 cards. Q turns the order back, so
		// player4 follows player1 instead of player2.
		t.Play("hk");
		t.WaitUntil(() => t.Led == "K: One more");
		t.Do("wait 1.2");
		Assert.True(t.Game.player1.dockImgActived.activeSelf);
		t.Play("hj");
		t.WaitUntil(() => t.Game.player3.dockImgActived.activeSelf);
		Assert.Equal(5, t.Game.player2.CardCnt);
		Assert.False(t.Game.player2.dockImgActived.activeSelf);
		t.NextTurnOf(t.Game.player1);
		t.Play("hq");
		t.WaitUntil(() => t.Game.player4.dockImgActived.activeSelf);
		Assert.Equal("Q: Back", t.Led);
		Assert.False(t.Game.player2.dockImgActived.activeSelf);
	}

	[Fact]
	public void OneCardCall_ByAPlayerWithMoreThanOneCard_CostsTheCallerACard() {
		Table t = new Table();
		t.Begin("player2Btn", "h3", new[] { UserHand, ComHand });
		// Calling with 6 cards still in hand costs a card, so the user is back to 7; the call
		// sound plays once.
		t.Play("h4");
		Assert.True(t.OnScreen("oneCardBtn"));
		t.Do("click oneCardBtn");
		Assert.True(t.OnScreen("oneCardBtnClicked"));
		t.WaitUntil(() => t.Game.player3.dockImgActived.activeSelf);
		Assert.Equal(7, t.Game.player1.CardCnt);
		Assert.Equal(1, t.Count("plays one_card"));
	}

	[Fact]
	public void OneCardCall_BeforeThePlayerLeftWithOne_MakesThatPlayerDraw() {
		Table t = new Table();
		t.Begin("player2Btn", "h3", new[] { UserHand, new[] { "hk", "sk", "ck", "dk", "dj", "sj", "hj" } });
		// The computer plays hk, sk, ck and dk, each king keeping its turn, then dj and sj, which
		// leaves hj. The user's call, clicked before sj is on the pile, makes the computer draw
		// once it holds a single card, so 1 becomes 2.
		t.Do("touch -1.5 0");
		t.WaitUntil(() => t.Top == "dj" && !t.OnScreen("oneCardBtn"));
		t.WaitUntil(() => t.OnScreen("oneCardBtn"));
		t.Do("click oneCardBtn");
		t.WaitUntil(() => t.Top == "sj");
		Assert.Equal(1, t.Game.player3.CardCnt);
		t.Do("wait 1.5");
		Assert.Equal(2, t.Game.player3.CardCnt);
	}

	[Fact]
	public void DrawingTheDecksLastCard_RefillsItWithThePileBelowItsTop() {
		Table t = new Table();
		t.Begin("player2Btn", "h3", new[] { UserHand, ComHand }, "c2");
		// Only the deck's first card is kept. The computer cannot play on h4 with ComHand, so it
		// draws that card and empties the deck; the refill takes the pile below its top, h3, and
		// leaves h4 on the pile.
		t.Deck.RemoveRange(1, t.Deck.Count - 1);
		t.Play("h4");
		t.WaitUntil(() => t.Count("Refill...") == 1);
		Assert.Equal("h3", string.Join(" ", t.Deck.Select(c => c[0] + c[1])));
		Assert.Equal("h4", t.Top);
	}

	[Fact]
	public void UserEmptyingTheHand_Wins_AfterCallingOneCardFirst() {
		Table t = new Table();
		t.Begin("player2Btn", "h3", new[] { new[] { "hk", "sk", "ck", "dk", "dj", "sj", "hj" }, ComHand });
		// The user plays all seven cards in a row: kings keep the turn, and here jacks pass it
		// back to the user. The user calls one card after sj, with hj left.
		foreach (string card in new[] { "hk", "sk", "ck", "dk", "dj", "sj", "hj" }) {
			t.Play(card);
			if (card == "sj") {
				t.Do("click oneCardBtn");
			}
			t.Do("wait 4.5");
		}
		Assert.Equal("Win!", t.Led);
		Assert.Equal(0, t.Game.player1.CardCnt);
		Assert.Equal(1, t.Count("plays win"));
		Assert.True(t.OnScreen("PlayAgainBox"));
	}

	[Fact]
	public void ComputerEmptyingItsHand_Loses_AndPlayAgainReloadsTheMainPage() {
		Table t = new Table();
		t.ComputerWins();
		Assert.Equal(1, t.Count("plays lose"));
		Assert.True(t.OnScreen("PlayAgainBox"));
		t.Do("click playAgainBtn");
		Assert.True(t.OnScreen("player2Btn"));
		Assert.False(t.OnScreen("PlayAgainBox"));
		// Playing again reloads the scene, so the OneCardGame found afterwards is a new object.
		Assert.NotSame(t.Game, GameObject.Find("OneCardGame").GetComponent<OneCardGame>());
	}

	[Fact]
	public void PrintCards_LogsTheDeckInDrawOrder() {
		Table t = new Table();
		t.Game.cardDeck.PrintCards();
		string cards = string.Join(", ", t.Deck.Select(c => c[0] + c[1]));
		Assert.Contains("- Current CardDeck : " + cards + Environment.NewLine, t.Output.ToString());
	}

	[Fact]
	public void CardStack_MatchesShapeNumberOrJoker_AndOnlyDefenceCardsAnswerAnAttack() {
		CardStack s = new Table().Game.cardStack;
		// Traced cases: on h3, a card of the same shape (h9), the same number (c3) or a joker
		// matches. After a change to d, only d matches. On joker2 anything matches, but only a
		// joker defends. On sa any ace or a joker defends, but s2 does not. On s2 any 2, the ace
		// of its shape or a joker defends, but ha does not.
		Func<string, bool> match = card => s.IsMatchCard(Table.Parse(card));
		Func<string, bool> defends = card => s.IsDefenseCard(Table.Parse(card));
		s.AddCard(Table.Parse("h3"));
		Assert.True(match("h9") && match("c3") && match("joker1"));
		Assert.False(match("c9"));
		Assert.False(defends("joker1"));
		s.ChangeTargetShape("d");
		Assert.True(match("d9"));
		Assert.False(match("h9"));
		s.AddCard(Table.Parse("joker2"));
		Assert.True(match("c9"));
		Assert.True(defends("joker1"));
		Assert.False(defends("ca"));
		s.AddCard(Table.Parse("sa"));
		Assert.True(defends("ca") && defends("joker1"));
		Assert.False(defends("s2"));
		s.AddCard(Table.Parse("s2"));
		Assert.True(defends("d2") && defends("sa") && defends("joker2"));
		Assert.False(defends("ha"));
	}
}
