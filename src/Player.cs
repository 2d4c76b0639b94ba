/*
 * Base behaviour for one seat at the card table. It keeps the hand as CardImage objects taken from
 * a fixed pool, runs the draw and submit animations, and reports finished actions through its
 * delegate fields. Init fills the pool with 54 hidden copies of bakingCardImg, then lets the
 * subclass measure its layout and set up its view. Drawing moves pool images into
 * holdingCardImgList and submitting moves them back, so the two lists trade the same images.
 * Subclasses decide how a turn is taken and how the hand is laid out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class Player : MonoBehaviour {

	public delegate void OnSubmitActionComplete(string[] card);
	public OnSubmitActionComplete onSubmitActionComplete;
	public delegate void OnAddActionComplete();
	public OnAddActionComplete onAddActionComplete;
	public delegate void OnChangeShapeComplete(string shape);
	public OnChangeShapeComplete onChangeShapeComplete;
	public delegate void OnOneCardCallComplete(int playerID);
	public OnOneCardCallComplete onOneCardCallComplete;
	public delegate void OnSubmitAnimationStarted();
	public OnSubmitAnimationStarted onSubmitAnimationStarted;

	public CardDeck cardDeck;
	public GameObject cardDeckPosIndicator;
	public CardStack cardStack;
	public GameObject cardStackPosIndicator;
	public GameObject dockImg;
	public GameObject dockImgActived;
	public GameObject bakingCardImg;
	public GameObject oneCardCallIndicator;
	public GameObject oneCardSuccessIndicator;
	public GameObject oneCardFailIndicator;
	public tk2dTextMesh nicknameTextMesh;

	protected int playerID;
	protected int offenseScore;

	/// <summary>
	/// Hidden spare images: AddCard takes from the front and RemoveCard returns to the back.
	/// </summary>
	protected List<CardImage> cardImgPool = new List<CardImage>();
	protected List<CardImage> holdingCardImgList = new List<CardImage>();

	public int CardCnt{
		get{
			return holdingCardImgList.Count;
		}
	}

	public void Init(int playerID){
		this.playerID = playerID;
		//dummy image object pool
		for(int i = 0; i < 54; i++)
			cardImgPool.Add(CreateCardImage(false));
		InitCustom();
		InitView();
	}

	public abstract void InitCustom();

	protected virtual void InitView(){
		bakingCardImg.SetActive(false);

		nicknameTextMesh.text = "Player"+playerID;
		nicknameTextMesh.Commit();
		nicknameTextMesh.gameObject.SetActive(false);

		ShowActiveDock(false);
		oneCardCallIndicator.SetActive(false);
	}

	protected CardImage CreateCardImage(bool isActive){
		// Copies keep the template's position, rotation and parent, so layout measured on
		// bakingCardImg applies to every copy.
		GameObject cardImgObject = Instantiate(bakingCardImg, bakingCardImg.transform.position, bakingCardImg.transform.rotation) as GameObject;
		cardImgObject.transform.parent = bakingCardImg.transform.parent;
		cardImgObject.name = "Player"+playerID+"Card";
		cardImgObject.SetActive(isActive);
		return cardImgObject.GetComponent<CardImage>();
	}

	public virtual void ShowGameUI(){
		nicknameTextMesh.gameObject.SetActive(true);
	}

	public void ShowActiveDock(bool active){
		dockImg.SetActive(!active);
		dockImgActived.SetActive(active);
	}

	public IEnumerator _AddCards(int addCnt, float customTime = -1){
		for(int i = 0; i < addCnt; i++){
			// Cards enter the hand before the animation runs, but they stay hidden until
			// _RefreshDockView shows them.
			string[] card = cardDeck.RemoveTopCard();
			AddCard(card);
		}
		yield return StartCoroutine(_PlayAddCardsAnim(addCnt, customTime));
		yield return StartCoroutine(_RefreshDockView());
	}

	public abstract void DoAction(int offenseScore);

	/// <summary>
	/// The card leaves the hand only after its flight ends, because the animation finds its image
	/// by searching the hand.
	/// </summary>
	protected IEnumerator _SubmitCard(string[] card){
		yield return StartCoroutine(_PlaySubmitCardAnim(card));

		RemoveCard(card);
		cardStack.AddCard(card);

		//一枚出しコールの自動実行はUserPlayer以外で実装する
		if(playerID != 1 && CardCnt == 1){
			// The integer Range excludes its upper bound, so rand runs from 0 to 9 and the values
			// 3 to 9 lead to a call.
			int rand = Random.Range(0, 10);
			//70%の確率でコール
			if(rand > 2)
				yield return StartCoroutine(_CallOneCard());
		}

		yield return StartCoroutine(_RefreshDockView());
	}

	public abstract IEnumerator _RefreshDockView();

	private IEnumerator _PlayAddCardsAnim(int addCnt, float customTime = -1){
		Vector3 pos = bakingCardImg.transform.position;
		float time = 0f;
		// Per-card flight time shrinks as more cards are dealt. For example, 4 cards take 0.2
		// seconds each, 0.8 in all, followed by 0.3 more unless a custom time was given.
		if(customTime > 0) time = customTime;
		else if(addCnt >= 5) time = 0.1f;
		else if(addCnt >= 3) time = 0.2f;
		else if(addCnt == 2) time = 0.3f;
		else if(addCnt == 1) time = 0.5f;
		for(int i = 0; i < addCnt; i++){
			// The flying images are the first spare pool images, not the hand images, and they are
			// hidden again after the flight.
			CardImage img = cardImgPool[i];
			img.gameObject.SetActive(true);
			img.gameObject.SetPos(cardDeckPosIndicator.transform.position);
			img.ShowBack();
			MusicPlayer.PlaySound("add");
			//背景のボーダー水平にプレイヤーカードが整列しているので、z軸と同時に-0.1ずつずらす事でエッジがはみ出さない様に表示する
			iTween.MoveTo(img.gameObject, iTween.Hash("position", new Vector3(pos.x + i * 0.1f, pos.y, GameInfo.ZINDEX_OF_CARD_ANIMATIONING - i*0.1f), "time", time));
			yield return new WaitForSeconds(time);
		}
		//カードが渡され利き手の手札に吸い込まれるまでの時間
		if(customTime < 0) yield return new WaitForSeconds(0.3f);

		for(int i = 0; i < addCnt; i++){
			cardImgPool[i].gameObject.SetActive(false);
		}
	}

	private IEnumerator _PlaySubmitCardAnim(string[] card){
		// This delegate is invoked without a null check, so it must be set before any submit.
		onSubmitAnimationStarted();
		CardImage img = FindCardImage(card);
		img.ShowFace();
		float time = 1f;
		Vector3 pos = cardStackPosIndicator.transform.position;
		pos.z = GameInfo.ZINDEX_OF_CARD_ANIMATIONING;
		img.gameObject.SetActive(true);
		MusicPlayer.PlaySound("submit");
		iTween.MoveTo(img.gameObject, pos, time);
		yield return new WaitForSeconds(time);
		img.gameObject.SetActive(false);
	}

	protected void AddCard(string[] card){
		// Takes the pool's first image, sets it to unit scale with its back showing, and hides it
		// until the dock view is refreshed.
		CardImage cardImg = cardImgPool[0];
		cardImgPool.RemoveAt(0);
		cardImg.gameObject.SetActive(true);
		cardImg.gameObject.SetScaleXY(1);
		cardImg.card = card;
		cardImg.ShowBack();
		holdingCardImgList.Add(cardImg);
		cardImg.gameObject.SetActive(false);
	}

	protected void RemoveCard(string[] card){
		CardImage img = FindCardImage(card);
		img.gameObject.SetActive(false);
		holdingCardImgList.Remove(img);
		cardImgPool.Add(img);
	}

	protected CardImage FindCardImage(string[] card){
		CardImage img = null;
		for(int i = 0; i < holdingCardImgList.Count; i++){
			// Cards match on their first two strings only, and null is returned when no held card
			// matches.
			if(holdingCardImgList[i].card[0].Equals(card[0]) && holdingCardImgList[i].card[1].Equals(card[1])){
				img = holdingCardImgList[i];
				break;
			}
		}
		return img;
	}

	protected string[] FindMatchCard(){
		string[] target = null;
		for(int i = 0; i < holdingCardImgList.Count; i++){
			// Returns the first playable card in hand order, or null when none can be played.
			if(cardStack.IsMatchCard(holdingCardImgList[i].card)){
				target = holdingCardImgList[i].card;
				break;
			}
		}
		return target;
	}

	protected string[] FindDefenseCard(){
		string[] target = null;
		for(int i = 0; i < holdingCardImgList.Count; i++){
			if(cardStack.IsDefenseCard(holdingCardImgList[i].card)){
				target = holdingCardImgList[i].card;
				break;
			}
		}
		return target;
	}

	public abstract void ChangeShape();

	public IEnumerator _CallOneCard(){
		// Yields one frame first, so the call is reported on the next frame rather than inside the
		// caller's step.
		yield return null;
		onOneCardCallComplete(playerID);
	}

	public IEnumerator _OnFailOneCardCall(){
		MusicPlayer.PlaySound("one_card_fail");
		oneCardFailIndicator.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		// A failed call costs one penalty card, drawn with the single-card timing of 0.5 plus 0.3
		// seconds.
		yield return StartCoroutine(_AddCards(1));
		yield return new WaitForSeconds(0.5f);
		oneCardCallIndicator.SetActive(false);
	}

	public IEnumerator _OnSuccessOneCardCall(){
		yield return new WaitForSeconds(1f);
		oneCardCallIndicator.SetActive(false);
	}

	public IEnumerator _BlinkOneCardIndicator(){
		// Twenty toggles at 0.1 seconds take two seconds, and the last toggle (i = 19) leaves the
		// indicator hidden.
		int blinkCnt = 20;
		bool show = true;
		for(int i = 0; i < blinkCnt; i++){
			oneCardCallIndicator.SetActive(show);
			show = !show;
			yield return new WaitForSeconds(0.1f);
		}
	}

	public void ShowOneCardCallIndicator(bool show){
		if(show) MusicPlayer.PlaySound("one_card");
		oneCardCallIndicator.SetActive(show);
	}
}
