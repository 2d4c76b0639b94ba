/*
 * Keeps the draw pile as a list of {shape, number} string pairs with index 0 as the top. Init
 * builds 54 cards, shuffles them, and reads the sprite sizes used to place one card image so its
 * height follows the pile size. RemoveTopCard hands out the top card. When that empties the pile,
 * it takes every card but the top one back from cardStack and redraws after a short pause. Init
 * must run before RemoveTopCard.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CardDeck : MonoBehaviour {
	public CardStack cardStack;
	public GameObject cardImg;
	private float cardH;
	public GameObject stackImg;
	private float stackGapH;
	private float stackMinY;
	
	/// <summary>
	/// Each entry is {shape, number}; index 0 is the top of the pile.
	/// </summary>
	private List<string[]> cardList = new List<string[]>(); // joker, spade, diamond, club, heart

	public void Init() {
		// Two jokers plus 4 shapes times 13 numbers gives 54 cards, which matches the divisor of
		// 54 used for stackGapH.
		cardList.Add(new string[] {"joker", "1"});
		cardList.Add(new string[] {"joker", "2"});
		
		string[] shape = new string[] {"c", "s", "h", "d"};
		string[] num = new string[] {"a", "2", "3", "4", "5", "6", "7", "8", "9", "10", "j", "q", "k"};
		for (int i = 0; i < shape.Length; ++i) {
			for (int n = 0; n < num.Length; ++n) {
				cardList.Add(new string[] {shape[i], num[n]});
			}
		}
		
		ShuffleCards();
		
		cardH = cardImg.GetComponent<Renderer>().bounds.size.y;
		// One fifty-fourth of the stack image height per card, so a full 54-card pile fills the image.
		stackGapH = stackImg.GetComponent<Renderer>().bounds.size.y / 54;
		stackMinY = stackImg.GetComponent<Renderer>().bounds.min.y;
		
		RefreshDeckView();
	}
	
	/// <summary>
	/// Makes 100 swaps of two distinct random positions; integer Random.Range excludes its upper
	/// bound, so both indices stay inside the list. It needs at least two cards, since the retry
	/// loop only exits on distinct indices; Init calls it with 54.
	/// </summary>
	public void ShuffleCards() {
		int rand1 = 0;
		int rand2 = 0;
		for (int j = 0; j < 100; ++j) {
			do {
				rand1 = Random.Range(0, cardList.Count);
				rand2 = Random.Range(0, cardList.Count);
			} while (rand1 == rand2);
			
			string[] temp = cardList[rand1];
			cardList[rand1] = cardList[rand2];
			cardList[rand2] = temp;
		}
	}
	
	public void PrintCards() {
		string tmp = "- Current CardDeck : ";
		for (int k = 0; k < cardList.Count - 1; ++k) {
			tmp += cardList[k][0] + cardList[k][1] + ", ";
		}
		tmp += cardList[cardList.Count - 1][0] + cardList[cardList.Count - 1][1];
		
		Debug.Log(tmp);
	}

	/// <summary>
	/// If this draw leaves the pile empty, the refill coroutine starts without being awaited, so
	/// the card is returned before the refill finishes.
	/// </summary>
	public string[] RemoveTopCard() {
		string[] topCard = cardList[0];
		cardList.RemoveAt(0);
		
		if (cardList.Count > 0) {
			RefreshDeckView();
		} else {
			StartCoroutine(_RefillCards());
		}
		return topCard;
	}
	
	/// <summary>
	/// Places the card image's centre half a card height above the stack image bottom, plus one gap
	/// per card beyond the first. Example: a 5.4-high stack image gives a 0.1 gap, so 21 cards lift
	/// it 2.0 above the one-card position. An empty pile leaves the image where it is.
	/// </summary>
	private void RefreshDeckView() {
		if (cardList.Count > 0) {
			WWExtendedGameObject.SetPosY(cardImg,
				stackMinY + cardH * 0.5f + stackGapH * (cardList.Count - 1));
		}
	}
	
	/// <summary>
	/// Refilled cards keep the order cardStack returns them in, and the view is redrawn only after
	/// the 0.5 second pause.
	/// </summary>
	private IEnumerator _RefillCards() {
		List<string[]> subList = cardStack.RemoveNonFirstCards();
		cardList.AddRange(subList);
		
		yield return StartCoroutine(_PlayRefillAnim());
		
		RefreshDeckView();
	}
	
	private IEnumerator _PlayRefillAnim() {
		print("Refill...");
		yield return new WaitForSeconds(0.5f);
	}
}
