/*
 * Runs a turn-based card game for 2 to 4 players, in which turn ID 1 is the user. Start sets up
 * all four players, the deck and the stack and shows the main page. A player-count button fills
 * playerList and starts dealing. Each turn calls the current player's DoAction with offenseScore,
 * and the player answers through callbacks wired in InitPlayer. Those callbacks judge one-card
 * calls, attack cards and special ranks and then start the next turn, so turns advance only
 * through them. Emptying a hand ends play and shows the play-again box.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OneCardGame : MonoBehaviour {
	public CardDeck cardDeck;
	public CardStack cardStack;
	public Player player1;
	public Player player2;
	public Player player3;
	public Player player4;
	public GameAnimation gameAnim;
	public GameObject gamePlayWin;
	public tk2dUIItem gamePlayBtn;
	public tk2dTextMesh msg;
	public tk2dSprite dotImg1;
	public tk2dSprite dotImg2;
	public GameObject gameDeckBox;
	public GameObject mainPageWin;
	public GameObject playAgainBox;
	public tk2dUIItem playAgainBtn;
	public tk2dUIItem player2Btn;
	public tk2dUIItem player3Btn;
	public tk2dUIItem player4Btn;
	public tk2dUIItem moreBtn;

	/// <summary>
	/// Players in seat order; a player's turn ID is its index plus one.
	/// </summary>
	private int playerCnt;
	private List<Player> playerList;
	
	/// <summary>
	/// Turn ID of the current player, counted from 1; it is 0 before the first turn.
	/// </summary>
	private int currTurnID;
	private Player currTurnPlayer;
	private int turnDir = 1; // 1 or -1
	/// <summary>
	/// 1 means no pending attack; above 1 it is how many cards the next player must draw unless
	/// they defend.
	/// </summary>
	private int offenseScore = 1;
	private string[] submitedCard;
	
	/// <summary>
	/// Turn ID of the first player to call one card in the current round, or 0 for none.
	/// </summary>
	private int earliestOneCardCallPlayerID;
	
	private void Awake() {
		playAgainBtn.OnClickUIItem += OnButtonClick;
		player2Btn.OnClickUIItem += OnButtonClick;
		player3Btn.OnClickUIItem += OnButtonClick;
		player4Btn.OnClickUIItem += OnButtonClick;
		moreBtn.OnClickUIItem += OnButtonClick;
		
		AdmobAd.Instance().LoadInterstitialAd(true);
	}
	
	private void OnButtonClick(tk2dUIItem btn) {
		MusicPlayer.PlaySound("button");
		
		// With two players, player3 is initialised again with ID 2 so it sits in seat 2, and
		// player2 stays out of play.
		if (btn == player2Btn) {
			mainPageWin.SetActive(false);
			InitPlayer(player3, 2);
			playerList.Add(player3);
			playerCnt = 2;
			StartGame();
		} else if (btn == player3Btn) {
			mainPageWin.SetActive(false);
			playerList.Add(player2);
			playerList.Add(player3);
			playerCnt = 3;
			StartGame();
		} else if (btn == player4Btn) {
			mainPageWin.SetActive(false);
			playerList.Add(player2);
			playerList.Add(player3);
			playerList.Add(player4);
			playerCnt = 4;
			StartGame();
		} else if (btn == playAgainBtn) {
			Application.LoadLevel("GameScene");
		} else if (btn == moreBtn) {
			Application.OpenURL("http://play.google.com/store/search?q=pub:Sample%20Studio");
		}
	}
	
	private Player InitPlayer(Player p, int playerID) {
		p.Init(playerID);
		p.onSubmitActionComplete = OnSubmitActionComplete;
		p.onAddActionComplete = OnAddActionComplete;
		p.onOneCardCallComplete = OnOneCardCallComplete;
		p.onChangeShapeComplete = OnChangeShapeComplete;
		// The chance of a computer one-card call is rolled when a player's submit animation
		// starts.
		p.onSubmitAnimationStarted = DoRandomOneCardCall;
		return p;
	}

	private void Start() {
		MusicPlayer.Init();
		Init(4);
		mainPageWin.SetActive(true);
	}
	
	private void Init(int playerCnt) {
		playerList = new List<Player>();
		
		InitPlayer(player1, 1);
		InitPlayer(player2, 2);
		InitPlayer(player3, 3);
		InitPlayer(player4, 4);
		
		// Player 1 always sits first; the other seats are added when a player count is chosen.
		playerList.Add(player1);
		
		((UserPlayer)player1).ShowOneCardButton("hide");
		
		cardDeck.Init();
		cardStack.Init();
	}
	
	private void StartGame() {
		StartCoroutine(_StartGame());
	}
	
	private IEnumerator _StartGame() {
		AdmobAd.Instance().ShowInterstitialAd();
		
		for (int i = 0; i < playerCnt; ++i) {
			playerList[i].ShowGameUI();
		}
		
		// give cards to each player
		int initCardCnt = (playerCnt > 2) ? 5 : 7;
		// Deals one card at a time, round-robin: 5 each for three or four players and 7 each for
		// two, so four players take 20 cards.
		for (int k = 0; k < initCardCnt; ++k) {
			for (int i = 0; i < playerCnt; ++i) {
				yield return StartCoroutine(playerList[i]._AddCards(1, 0.1f));
			}
		}
		
		// first card
		string[] card = cardDeck.RemoveTopCard();
		// The deck's top card starts the discard pile and sets the first target.
		cardStack.AddCard(card);
		
		// start game.
		yield return StartCoroutine(gameAnim._PlayGameStart());
		ShowLEDMessage(string.Empty);
		DoNextPlayerTurn();
	}
	
	// NOTE : q(Q), j(J)
	private void DoNextPlayerTurn(string specialShape=null) {
		StartCoroutine(_DoNextPlayerTurn(specialShape));
	}
	
	private IEnumerator _DoNextPlayerTurn(string specialShape=null) {
		// Skipped before the first turn, when there is no previous player to deactivate.
		if (currTurnID != 0) {
			yield return new WaitForSeconds(0.5f);
			currTurnPlayer.ShowActiveDock(false);
		}
		
		// A Q reverses the direction before stepping, and a J skips one player.
		int add = 1;
		if (specialShape != null && specialShape == "q") {
			turnDir *= -1;
		} else if (specialShape != null && specialShape == "j") {
			add = 2;
		}
		
		currTurnID += add * turnDir; // -3 ~ 6
		// Wraps once into 1..playerCnt. Example: with four players, a J on turn 4 gives 6, then 2.
		// A Q from turn 2 flips the direction to -1 and gives 1. A further step back from turn 1
		// gives 0, then 4.
		if (currTurnID > playerCnt) {
			currTurnID = currTurnID - playerCnt; 
		} else if (currTurnID < 1) {
			currTurnID = currTurnID + playerCnt;
		}
		
		currTurnPlayer = playerList[currTurnID - 1];
		currTurnPlayer.ShowActiveDock(true);
		currTurnPlayer.DoAction(offenseScore);
		
		((UserPlayer)player1).ShowOneCardButton("disable");
	}
	
	// one card feature
	public void DoRandomOneCardCall() {
		StartCoroutine(_DoRandomOneCardCall());
	}
	
	public IEnumerator _DoRandomOneCardCall() {
		((UserPlayer)player1).ShowOneCardButton("show");
		
		// The roll happens only when the current player holds two cards or fewer. Half the time a
		// random seat from 1 to playerCnt calls one card after up to 0.7 seconds, unless that seat
		// is the current player or the user.
		if (currTurnPlayer.CardCnt <= 2) {
			int doOrDont = Random.Range(0, 2);
			if (doOrDont == 0) {
				int randomID = Random.Range(1, playerCnt + 1);
				if (randomID != currTurnID && randomID != 1) {
					yield return new WaitForSeconds(Random.Range(0f, 0.7f));
					StartCoroutine(playerList[randomID - 1]._CallOneCard());
				}
			}
		}
	}
	
	// card add action
	private void OnAddActionComplete() {
		StartCoroutine(_OnAddActionComplete());
	}
	
	private IEnumerator _OnAddActionComplete() {
		StartCoroutine(cardStack._ShowColorCard("off"));
		yield return StartCoroutine(_JudgeOneCardCall());
		
		// The message stays when the last submitted card was a 7, so the chosen shape remains
		// shown.
		if (submitedCard == null || submitedCard[1] != "7") {
			ShowLEDMessage(string.Empty);
		}
		// Drawing settles any pending attack.
		offenseScore = 1;
		
		DoNextPlayerTurn();
	}
	
	// card submit action
	private void OnSubmitActionComplete(string[] card) {
		StartCoroutine(_OnSubmitActionComplete(card));
	}
	
	private IEnumerator _OnSubmitActionComplete(string[] card) {
		submitedCard = card;
		
		// Turn ID 1 is the user, so an empty hand there is a win; no next turn is started on this
		// path.
		if (currTurnPlayer.CardCnt == 0) {
			if (currTurnID == 1) {
				MusicPlayer.PlaySound("win");
				ShowLEDMessage("Win!");
			} else {
				MusicPlayer.PlaySound("lose");
				ShowLEDMessage("Lose...");
			}
			playAgainBox.SetActive(true);
		} else {
			yield return StartCoroutine(_JudgeOneCardCall());
			yield return StartCoroutine(_JudgeOffenseCard());
			StartCoroutine(_JudgeSpecialCard());
		}
	}
	
	private IEnumerator _JudgeOffenseCard() {
		int score = GetOffenseScore(submitedCard);
		if (score > 0) {
			// Attacks stack while one is pending. Example: an ace sets the score to 3 and a
			// following 2 raises it to 5; with no pending attack the score replaces 1.
			if (offenseScore > 1) {
				offenseScore += score;
			} else {
				offenseScore = score;
			}
			
			MusicPlayer.PlaySound("offense");
			StartCoroutine(cardStack._ShowColorCard("red"));
			ShowLEDMessage("score: " + offenseScore);
			
			yield return new WaitForSeconds(1f);
		}
	}
	
	private IEnumerator _JudgeSpecialCard() {
		// Special ranks only play a sound here; a plain card with no pending attack clears the red
		// marker and the message.
		if (submitedCard[1] == "7" || submitedCard[1] == "k"
			|| submitedCard[1] == "q" || submitedCard[1] == "j") {
			MusicPlayer.PlaySound("special_card");
		} else if (offenseScore == 1) {
			yield return StartCoroutine(cardStack._ShowColorCard("off"));
			ShowLEDMessage(string.Empty);
		}
	
		if (submitedCard[1] == "7") {
			ShowLEDMessage("7: Change Color");
			StartCoroutine(cardStack._ShowColorCard("yellow"));
			yield return new WaitForSeconds(1f);
			// The player reports later through onChangeShapeComplete, which starts the next turn.
			currTurnPlayer.ChangeShape();
		} else if (submitedCard[1] == "k") {
			ShowLEDMessage("K: One more");
			StartCoroutine(cardStack._ShowColorCard("yellow"));
			yield return new WaitForSeconds(1f);

			((UserPlayer)player1).ShowOneCardButton("disable");
			// K gives the same player another action, so no next turn starts here.
			currTurnPlayer.DoAction(offenseScore);
		} else if (submitedCard[1] == "q") {
			ShowLEDMessage("Q: Back");
			StartCoroutine(cardStack._ShowColorCard("yellow"));
			yield return new WaitForSeconds(1f);
			DoNextPlayerTurn("q");
		} else if (submitedCard[1] == "j") {
			ShowLEDMessage("J: Jump");
			StartCoroutine(cardStack._ShowColorCard("yellow"));
			yield return new WaitForSeconds(1f);
			DoNextPlayerTurn("j");
		} else {
			DoNextPlayerTurn();
		}
	}

	private IEnumerator _JudgeOneCardCall() {
		if (earliestOneCardCallPlayerID > 0) {
			// If a player other than the one left with one card made the call, the current player
			// draws one as a penalty; if the current player made it, nothing is drawn.
			if (currTurnPlayer.CardCnt == 1) {
				if (earliestOneCardCallPlayerID != currTurnID) {
					StartCoroutine(playerList[earliestOneCardCallPlayerID - 1]._BlinkOneCardIndicator());
					yield return new WaitForSeconds(1f);
					yield return StartCoroutine(currTurnPlayer._AddCards(1, -1f));
				}
			} else {
				// card compensation
				StartCoroutine(playerList[earliestOneCardCallPlayerID - 1]._BlinkOneCardIndicator());
				yield return new WaitForSeconds(1f);
				yield return StartCoroutine(playerList[earliestOneCardCallPlayerID - 1]._AddCards(1, -1f));
			}
			yield return new WaitForSeconds(0.5f);
			playerList[earliestOneCardCallPlayerID - 1].ShowOneCardCallIndicator(false);
			earliestOneCardCallPlayerID = 0;
			
			((UserPlayer)player1).ShowOneCardButton("disable");
		}
	}
	
	// one card action
	private void OnOneCardCallComplete(int playerID) {
		// Only the earliest call in a round counts; later calls are ignored until
		// _JudgeOneCardCall resets the ID to 0.
		if (earliestOneCardCallPlayerID <= 0) {
			earliestOneCardCallPlayerID = playerID;
			playerList[playerID - 1].ShowOneCardCallIndicator(true);
			if (playerID == 1) {
				((UserPlayer)player1).ShowOneCardButton("red");
			} else {
				((UserPlayer)player1).ShowOneCardButton("disable");
			}
		}
	}
	
	// 7 card action
	private void OnChangeShapeComplete(string shape) {
		StartCoroutine(_OnChangeShapeComplete(shape));
	}
	
	private IEnumerator _OnChangeShapeComplete(string shape) {
		// Shows the 7's own shape, an arrow, then the chosen shape.
		ShowLEDShapeMessage(submitedCard[0], shape);
		yield return new WaitForSeconds(0.5f);
		
		DoNextPlayerTurn();
	}
	
	// get offense score
	private int GetOffenseScore(string[] card) {
		if (card[0].Equals("joker")) {
			return 5;
		} else if (card[1].Equals("a")) {
			return 3;
		} else if (card[1].Equals("2")) {
			return 2;
		} else {
			return 0;
		}
	}
	
	private void ShowLEDMessage(string text) {
		dotImg1.gameObject.SetActive(false);
		dotImg2.gameObject.SetActive(false);
		msg.text = text;
		msg.Commit();
	}
	
	private void ShowLEDShapeMessage(string s1, string s2) {
		dotImg1.gameObject.SetActive(true);
		dotImg2.gameObject.SetActive(true);
		
		dotImg1.SetSprite("dot_" + s1);
		dotImg2.SetSprite("dot_" + s2);
		msg.text = "->";
		msg.Commit();
	}
}
