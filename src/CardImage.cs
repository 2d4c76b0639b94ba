/*
 * Pairs a card's {shape, number} strings with its tk2d sprite and shows either the face sprite
 * named by both joined, such as "s10", or "back".
 */
using UnityEngine;

public class CardImage : MonoBehaviour {

	[HideInInspector]
	public string[] card;
	[HideInInspector]
	public tk2dSprite sprite;
	
	void Awake() {
		sprite = GetComponent<tk2dSprite>();
	}
	
	public string SpriteName {
		get { return card[0] + card[1]; }
	}
	
	public void ShowFace() {
		sprite.SetSprite(SpriteName);
	}
	
	public void ShowBack() {
		sprite.SetSprite("back");
	}
}
