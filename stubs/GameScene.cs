// Stand-in for the Unity scene GameScene: builds in code the objects that the scene would hold and
// wires the scripts' fields as the scene would. No art: sprites are names. The table, in world
// units: the user's dock below (y -6), the deck (x -1.5) and the pile (x 1.5) in the middle with
// the drop zone over the pile, player2 on the left, player3 on top, player4 on the right.
using UnityEngine;

public static class GameScene {
	public static void Build() {
		OneCardGame game = new GameObject("OneCardGame").AddComponent<OneCardGame>();
		game.gameAnim = new GameObject("GameAnimation").AddComponent<GameAnimation>();

		GameObject table = Make("Table", null, 0f, 0f, "background");
		game.cardStack = Make("CardStack", table, 1.5f, 0f, null).AddComponent<CardStack>();
		game.cardStack.stackImg = Sized(Make("StackPile", table, 1.5f, -0.5f, "pile"), 1f, 0.54f);
		game.cardStack.topCardImg = Sized(Make("StackTopCard", table, 1.5f, 0f, "back"), 1f, 1.4f).GetComponent<tk2dSprite>();
		game.cardStack.redCardImg = Make("StackRed", table, 1.5f, 0f, "card_red");
		game.cardStack.yellowCardImg = Make("StackYellow", table, 1.5f, 0f, "card_yellow");
		game.cardDeck = Make("CardDeck", table, -1.5f, 0f, null).AddComponent<CardDeck>();
		game.cardDeck.cardStack = game.cardStack;
		game.cardDeck.stackImg = Sized(Make("DeckPile", table, -1.5f, -0.5f, "pile"), 1f, 0.5f);
		game.cardDeck.cardImg = Sized(Make("DeckCard", table, -1.5f, 0f, "back"), 1f, 1.4f);

		game.msg = Text("LED", table, 0f, 3f, "");
		game.dotImg1 = Make("LEDDot1", table, -0.6f, 3f, "dot").GetComponent<tk2dSprite>();
		game.dotImg2 = Make("LEDDot2", table, 0.6f, 3f, "dot").GetComponent<tk2dSprite>();
		game.dotImg1.gameObject.SetActive(false);
		game.dotImg2.gameObject.SetActive(false);

		UserPlayer user = Seat<UserPlayer>(game, 1, 0f, -6f);
		user.dockWidIndicator = Sized(Make("Player1DockWidth", user.gameObject, 0f, -6f, null), 8f, 1.4f);
		user.cardDeckImg = game.cardDeck.cardImg;
		user.dropZone = Sized(Make("DropZone", table, 1.5f, 0f, "drop_zone"), 2.4f, 3.2f);
		user.dropZoneGreen = Make("DropZoneGreen", table, 1.5f, 0f, "drop_zone_green");
		user.dropZoneRed = Make("DropZoneRed", table, 1.5f, 0f, "drop_zone_red");
		user.oneCardBtn = Button("oneCardBtn", table, 3f, -4f, "one_card");
		user.oneCardBtnClickedImg = Make("oneCardBtnClicked", table, 3f, -4f, "one_card_red");
		user.oneCardBtnDisableImg = Make("oneCardBtnDisabled", table, 3f, -4f, "one_card_off");
		game.player1 = user;
		game.player2 = Seat<ComPlayer>(game, 2, -4f, 0f);
		game.player3 = Seat<ComPlayer>(game, 3, 0f, 5f);
		game.player4 = Seat<ComPlayer>(game, 4, 4f, 0f);

		ShapeChoiceWin shapeWin = new GameObject("ShapeChoiceWin").AddComponent<ShapeChoiceWin>();
		shapeWin.win = Make("ShapeWindow", shapeWin.gameObject, 0f, 0f, "shape_window");
		shapeWin.sBtn = Button("sBtn", shapeWin.win, -1.5f, 0f, "shape_s");
		shapeWin.cBtn = Button("cBtn", shapeWin.win, -0.5f, 0f, "shape_c");
		shapeWin.hBtn = Button("hBtn", shapeWin.win, 0.5f, 0f, "shape_h");
		shapeWin.dBtn = Button("dBtn", shapeWin.win, 1.5f, 0f, "shape_d");
		user.shapeChoiceWin = shapeWin;

		game.mainPageWin = Make("MainPage", null, 0f, 0f, "main_page");
		game.player2Btn = Button("player2Btn", game.mainPageWin, 0f, 1f, "2_players");
		game.player3Btn = Button("player3Btn", game.mainPageWin, 0f, 0f, "3_players");
		game.player4Btn = Button("player4Btn", game.mainPageWin, 0f, -1f, "4_players");
		game.moreBtn = Button("moreBtn", game.mainPageWin, 0f, -2f, "more");

		game.playAgainBox = Make("PlayAgainBox", null, 0f, 0f, "play_again_box");
		PlayAgainWin playAgainWin = game.playAgainBox.AddComponent<PlayAgainWin>();
		game.playAgainBtn = Button("playAgainBtn", game.playAgainBox, 0f, -1f, "play_again");
		playAgainWin.tamonBtn = Button("tamonBtn", game.playAgainBox, -1.5f, 1f, "app_1");
		playAgainWin.eggmonBtn = Button("eggmonBtn", game.playAgainBox, -0.5f, 1f, "app_2");
		playAgainWin.makeupBtn = Button("makeupBtn", game.playAgainBox, 0.5f, 1f, "app_3");
		playAgainWin.demoBtn = Button("demoBtn", game.playAgainBox, 1.5f, 1f, "app_4");
		game.playAgainBox.SetActive(false);

		MenuWin menuWin = new GameObject("MenuWin").AddComponent<MenuWin>();
		menuWin.menuBtn = Button("menuBtn", menuWin.gameObject, 4f, 7f, "menu");
		menuWin.window = Make("MenuWindow", menuWin.gameObject, 0f, 0f, "menu_window");
		menuWin.koreanRule = Make("KoreanRule", menuWin.window, 0f, 2f, "rule_korean");
		menuWin.englishRule = Make("EnglishRule", menuWin.window, 0f, 2f, "rule_english");
		menuWin.soundBtn = Button("soundBtn", menuWin.window, 0f, -2f, "button");
		menuWin.soundBtnName = Text("soundBtnName", menuWin.soundBtn.gameObject, 0f, -2f, "Sound Off");
		menuWin.resumeBtn = Button("resumeBtn", menuWin.window, 0f, -3f, "resume");

		QuitWin quitWin = new GameObject("QuitWin").AddComponent<QuitWin>();
		quitWin.win = Make("QuitWindow", quitWin.gameObject, 0f, 0f, "quit_window");
		quitWin.yesBtn = Button("yesBtn", quitWin.win, -1f, -1f, "yes");
		quitWin.noBtn = Button("noBtn", quitWin.win, 1f, -1f, "no");
	}

	/// <summary>
	/// A seat at (x, y): its docks, nickname, one-card indicator and the card image that its pool
	/// is cloned from; a computer's seat also shows one back-face image for its hand.
	/// </summary>
	private static T Seat<T>(OneCardGame game, int id, float x, float y) where T : Player, new() {
		string name = "Player" + id;
		T p = new GameObject(name).AddComponent<T>();
		p.cardDeck = game.cardDeck;
		p.cardStack = game.cardStack;
		p.cardDeckPosIndicator = game.cardDeck.gameObject;
		p.cardStackPosIndicator = game.cardStack.gameObject;
		p.dockImg = Make(name + "Dock", p.gameObject, x, y, "dock");
		p.dockImgActived = Make(name + "DockActive", p.gameObject, x, y, "dock_active");
		p.nicknameTextMesh = Text(name + "Name", p.gameObject, x, y + 1f, name);
		p.oneCardCallIndicator = Make(name + "OneCardCall", p.gameObject, x + 1.2f, y + 1f, "one_card_call");
		p.bakingCardImg = Sized(Make(name + "BakingCard", p.gameObject, x, y, "back"), 1f, 1.4f);
		p.bakingCardImg.AddComponent<CardImage>();
		ComPlayer com = p as ComPlayer;
		if (com != null) {
			com.holdingCardImg = Make(name + "Hand", p.gameObject, x, y, "back");
		}
		return p;
	}

	private static GameObject Make(string name, GameObject parent, float x, float y, string sprite) {
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.parent = parent.transform;
		}
		go.transform.position = new Vector3(x, y, 0f);
		if (sprite != null) {
			// 2D Toolkit's SetSprite looks the name up in a sprite collection; this one only
			// records the name, which show prints.
			go.AddComponent<tk2dSprite>().SetSprite(sprite);
		}
		return go;
	}

	private static GameObject Sized(GameObject go, float width, float height) {
		// Unity's Renderer is abstract and takes its bounds from what it draws; here the size set
		// by hand is the whole of the bounds, so the drop zone at (1.5, 0) sized 2.4 by 3.2 spans
		// x 0.3 to 2.7 and y -1.6 to 1.6.
		go.AddComponent<Renderer>().size = new Vector3(width, height, 0f);
		return go;
	}

	private static tk2dUIItem Button(string name, GameObject parent, float x, float y, string sprite) {
		return Make(name, parent, x, y, sprite).AddComponent<tk2dUIItem>();
	}

	private static tk2dTextMesh Text(string name, GameObject parent, float x, float y, string text) {
		tk2dTextMesh mesh = Make(name, parent, x, y, null).AddComponent<tk2dTextMesh>();
		mesh.text = text;
		// 2D Toolkit's Commit rebuilds the text mesh; this one only copies text into shownText.
		mesh.Commit();
		return mesh;
	}
}
