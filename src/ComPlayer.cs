/*
 * Drives a computer opponent. After a 1.5 second pause it looks for a defense card when an attack
 * is pending (offenseScore above 1), and for a matching card otherwise. It submits what it finds,
 * or draws offenseScore cards when it finds nothing, and reports through the callbacks OneCardGame
 * set. Its dock shows a single holding-card image whenever it has any cards.
 */
using UnityEngine;
using System.Collections;

public class ComPlayer : Player {
	public GameObject holdingCardImg;

	public override void InitCustom() { }
	
	protected override void InitView() {
		base.InitView();
		holdingCardImg.SetActive(false);
	}
	
	public override IEnumerator _RefreshDockView() {
		holdingCardImg.SetActive(CardCnt > 0);
		yield return null;
	}
	
	public override void DoAction(int offenseScore) {
		StartCoroutine(_DoAction(offenseScore));
	}
	
	private IEnumerator _DoAction(int offenseScore) {
		this.offenseScore = offenseScore;
		yield return new WaitForSeconds(1.5f);
		
		if (offenseScore > 1) { // defense mode
			string[] card = FindDefenseCard();
			if (card != null) {
				yield return StartCoroutine(_SubmitCard(card));
				onSubmitActionComplete(card);
			} else {
				yield return StartCoroutine(_AddCards(offenseScore));
				onAddActionComplete();
			}
		} else { // normal mode
			string[] card = FindMatchCard();
			if (card != null) {
				yield return StartCoroutine(_SubmitCard(card));
				onSubmitActionComplete(card);
			} else {
				yield return StartCoroutine(_AddCards(offenseScore));
				onAddActionComplete();
			}
		}
	}

	public override void ChangeShape() {
		StartCoroutine(_ChangeShape());
	}

	/// <summary>
	/// Picks the shape of the first non-joker held card, or "s" when only jokers or no cards are
	/// held, and sets it on the stack before reporting back.
	/// </summary>
	private IEnumerator _ChangeShape() {
		yield return new WaitForSeconds(1f);
		
		string shape = "s";
		for (int i = 0; i < holdingCardImgList.Count; ++i) {
			if (!holdingCardImgList[i].card[0].Equals("joker")) {
				shape = holdingCardImgList[i].card[0];
				break;
			}
		}
		
		cardStack.ChangeTargetShape(shape);
		onChangeShapeComplete(shape);
	}
}
