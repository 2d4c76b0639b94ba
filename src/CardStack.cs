/*
 * Holds the discard pile, newest card at index 0, and the target shape and number that submitted
 * cards are checked against. AddCard puts a card on top, makes it the target, clears the colour
 * marker and redraws. ChangeTargetShape replaces only the shape, so a chosen shape takes effect
 * without a new top card. The red and yellow markers are switched through _ShowColorCard, whose
 * blink loops share colorBlinkCount.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CardStack : MonoBehaviour {
	public tk2dSprite topCardImg;
	public GameObject stackImg;
	public GameObject redCardImg;
	public GameObject yellowCardImg;
	private float cardH;
	private float stackGapH;
	private float stackMinY;
	
	private List<string[]> cardList;
	private string targetCardShape;
	private string targetCardNum;
	
	/// <summary>
	/// Generation number; each blink loop runs only while this still equals the value it captured
	/// at start.
	/// </summary>
	private int colorBlinkCount;
	
	public void Init() {
		cardList = new List<string[]>();
		
		cardH = topCardImg.GetComponent<Renderer>().bounds.size.y;
		// Divides by 54, as the deck does.
		stackGapH = stackImg.GetComponent<Renderer>().bounds.size.y / 54;
		stackMinY = stackImg.GetComponent<Renderer>().bounds.min.y;
		
		topCardImg.gameObject.SetActive(false);
		stackImg.SetActive(false);
		
		StartCoroutine(_ShowColorCard("off"));
	}
	
	public void AddCard(string[] card) {
		cardList.Insert(0, card);
		targetCardShape = card[0];
		targetCardNum = card[1];
		
		StartCoroutine(_ShowColorCard("off"));
		
		RefreshStackView();
	}
	
	public void ChangeTargetShape(string shape) {
		targetCardShape = shape;
	}
	
	/// <summary>
	/// Keeps only the top card and returns the rest, newest first, for the deck to reuse; with one
	/// card it returns an empty list.
	/// </summary>
	public List<string[]> RemoveNonFirstCards() {
		List<string[]> subList = cardList.GetRange(1, cardList.Count - 1);
		cardList.RemoveRange(1, cardList.Count - 1);
		RefreshStackView();
		return subList;
	}
	
	/// <summary>
	/// "off" finishes without waiting, so callers that yield on it continue at once; "red" and
	/// "yellow" start a blink loop and then wait 0.3 seconds.
	/// </summary>
	public IEnumerator _ShowColorCard(string color) {
		// Counting up stops any blink loop that is still running, so starting a new colour or "off"
		// ends the old blink.
		++colorBlinkCount;
		
		if (color == "off") {
			redCardImg.SetActive(false);
			yellowCardImg.SetActive(false);
		} else if (color == "red") {
			redCardImg.SetActive(true);
			yellowCardImg.SetActive(false);
			StartCoroutine(_PlayColorCardBlink(color));
			yield return new WaitForSeconds(0.3f);
		} else if (color == "yellow") {
			redCardImg.SetActive(false);
			yellowCardImg.SetActive(true);
			StartCoroutine(_PlayColorCardBlink(color));
			yield return new WaitForSeconds(0.3f);
		}
	}
	
	private IEnumerator _PlayColorCardBlink(string color) {
		bool show = true;
		
		int blink = colorBlinkCount;
		while (blink == colorBlinkCount) {
			if (color == "red") {
				redCardImg.SetActive(show);
			} else if (color == "yellow") {
				yellowCardImg.SetActive(show);
			}
			show = !show;
			
			yield return new WaitForSeconds(0.5f);
		}
	}
	
	/// <summary>
	/// A card fits if it shares the target shape or number, or if either side is a joker. Example:
	/// target s7 accepts h7, s2 or any joker.
	/// </summary>
	public bool IsMatchCard(string[] card) {
		return targetCardShape.Equals(card[0])
			|| targetCardNum.Equals(card[1])
			|| targetCardShape.Equals("joker")
			|| card[0].Equals("joker");
	}
	
	/// <summary>
	/// A joker target allows only a joker, and an ace allows a joker or any ace. A two allows a
	/// joker, an ace of the target shape or any two, and other targets allow nothing. Example:
	/// target h2 accepts the heart ace and c2 but not the club ace.
	/// </summary>
	public bool IsDefenseCard(string[] card) {
		if (targetCardShape.Equals("joker")) {
			return card[0].Equals("joker");
		} else {
			if (targetCardNum.Equals("a")) {
				return card[0].Equals("joker") || card[1].Equals("a");
			} else if (targetCardNum.Equals("2")) {
				return card[0].Equals("joker")
					|| card[0].Equals(targetCardShape) && card[1].Equals("a")
					|| card[1].Equals("2");
			} else {
				return false;
			}
		}
	}
	
	private void RefreshStackView() {
		topCardImg.gameObject.SetActive(true);
		stackImg.SetActive(true);
		topCardImg.SetSprite(cardList[0][0] + cardList[0][1]);
		// The red and yellow markers get the same height so they sit over the top card.
		float posY = stackMinY + cardH * 0.5f + stackGapH * (cardList.Count - 1);
		WWExtendedGameObject.SetPosY(topCardImg.gameObject, posY);
		WWExtendedGameObject.SetPosY(redCardImg, posY);
		WWExtendedGameObject.SetPosY(yellowCardImg, posY);
	}
	
	private IEnumerator _PlayFirstCardAddAnim() {
		topCardImg.gameObject.SetActive(true);
		stackImg.SetActive(true);
		
		Debug.LogWarning("TODO");
		yield return null;
	}
}
