/*
 * Lets the human player take a turn by touch. DoAction stores the offense score and, one frame
 * later, subscribes to EasyTouch events. Tapping the deck draws that many cards, while dragging a
 * hand card into the drop zone submits it if the card stack accepts it. Either action unsubscribes
 * the touch handlers before its coroutine runs, so only one action happens per turn, and reports
 * back through onAddActionComplete or onSubmitActionComplete. Hand layout and hit testing share
 * one spacing rule, based on the dock width measured in InitCustom.
 */
using UnityEngine;
using System.Collections;

public class UserPlayer : Player {

	//カードを配るアニメーションの為のインディケータ
	public GameObject dockWidIndicator;

	private float dockW;
	private float dockMinX;

	//カードを配る為のタッチ判定対象
	public GameObject cardDeckImg;

	private float cardDeckW;
	private float cardDeckH;

	//スワイプによるカード提出操作画面
	public GameObject dropZone;
	public GameObject dropZoneGreen;
	public GameObject dropZoneRed;
	private float dropZoneMinX;
	private float dropZoneMaxX;
	private float dropZoneMinY;
	private float dropZoneMaxY;

	public ShapeChoiceWin shapeChoiceWin;
	public tk2dUIItem oneCardBtn;
	public GameObject oneCardBtnClickedImg;
	public GameObject oneCardBtnDisableImg;

	//手札
	private float cardW;
	private float cardMinY;
	private float cardMaxY;
	private float cardSpace;
	private float cardAngle;
	private CardImage selCardImg = null;
	private Vector3 selCardOriginPos;
	private Vector2 touch;
	private Vector2 deltaTouch;

	void Awake(){
		oneCardBtn.OnClickUIItem += OnButtonClick;
	}

	private void OnButtonClick(tk2dUIItem btn){
		if(btn == oneCardBtn){
			// The button object is deactivated and replaced by its clicked image, so it cannot be
			// pressed again until it is shown anew.
			StartCoroutine(_CallOneCard());
			ShowOneCardButton("red");
		}
	}

	public override void InitCustom(){
		dockW = dockWidIndicator.GetComponent<Renderer>().bounds.size.x;
		dockMinX = dockWidIndicator.GetComponent<Renderer>().bounds.min.x;
		dockWidIndicator.SetActive(false);

		//オブジェクトの角度をあえて0にして、コリジョンを求め、きっちり回転したオブジェクトサイズを求めた後、角度を戻します
		cardAngle = bakingCardImg.transform.rotation.eulerAngles.z;
		bakingCardImg.transform.eulerAngles = new Vector3(0f, 0f, 0f);
		cardW = bakingCardImg.GetComponent<Renderer>().bounds.size.x;
		bakingCardImg.transform.eulerAngles = new Vector3(0f, 0f, cardAngle);
		// These bounds come from the rotated card, so they span its full tilted height and serve
		// as the vertical hit range for every hand card.
		cardMinY = bakingCardImg.GetComponent<Renderer>().bounds.min.y;
		cardMaxY = bakingCardImg.GetComponent<Renderer>().bounds.max.y;

		Bounds dropZoneCollider = dropZone.GetComponent<Renderer>().bounds;
		dropZoneMinX = dropZoneCollider.min.x;
		dropZoneMaxX = dropZoneCollider.max.x;
		dropZoneMinY = dropZoneCollider.min.y;
		dropZoneMaxY = dropZoneCollider.max.y;

		cardDeckW = cardDeckImg.GetComponent<Renderer>().bounds.size.x;
		cardDeckH = cardDeckImg.GetComponent<Renderer>().bounds.size.y;
	}

	protected override void InitView(){
		base.InitView();

		ShowOneCardButton("hide");
		ShowColorDropZone("off");
	}

	public override void ShowGameUI(){
		base.ShowGameUI();
		ShowOneCardButton("show");
	}

	public override void DoAction(int offenseScore){
		StartCoroutine(_DoAction(offenseScore));
	}

	private IEnumerator _DoAction(int offenseScore){
		yield return null;
		this.offenseScore = offenseScore;
		ActivateTouch(true);
	}

	private void ActivateTouch(bool active){
		if(active){
			EasyTouch.On_TouchStart += OnTouchStart;
			EasyTouch.On_TouchDown += OnTouchDown;
			EasyTouch.On_TouchUp += OnTouchUp;
		}else{
			EasyTouch.On_TouchStart -= OnTouchStart;
			EasyTouch.On_TouchDown -= OnTouchDown;
			EasyTouch.On_TouchUp -= OnTouchUp;
		}
	}

	private void OnTouchStart(Gesture gesture){
		// The world point is stored in a Vector2, so z is dropped and the hit tests below use only
		// x and y.
		touch = Camera.main.ScreenToWorldPoint(gesture.position);
		Vector3 posCardDeck = cardDeckImg.transform.position;

		// The deck rectangle is centred on the deck's position and open on its lower edges,
		// matching the other hit tests.
		if(posCardDeck.x - cardDeckW * 0.5f < touch.x && touch.x <= posCardDeck.x + cardDeckW * 0.5f &&
		   posCardDeck.y - cardDeckH * 0.5f < touch.y && touch.y <= posCardDeck.y + cardDeckH * 0.5f){
			StartCoroutine(_StartAddCards());
		}else{
			ActivateSelectedCardImage(GetSelectedCardImage(touch), touch);
		}
	}

	private void OnTouchDown(Gesture gesture){
		if(selCardImg == null){
			// If no card was picked at touch start, selection is retried on each down event, using
			// the position stored by the previous event before touch is updated.
			ActivateSelectedCardImage(GetSelectedCardImage(touch), touch);
		}
		if(selCardImg != null){
			touch = Camera.main.ScreenToWorldPoint(gesture.position);
			// Keeps the grab offset so the card does not jump to the finger; the UI's z lifts it
			// above the hand.
			selCardImg.gameObject.SetPos(touch.x + deltaTouch.x, touch.y + deltaTouch.y, GameInfo.ZINDEX_OF_UI);
			if(IsDropZone(touch)){
				if(IsSubmitableCard(selCardImg.card))
					ShowColorDropZone("green");
				else ShowColorDropZone("red");
			}else{
				ShowColorDropZone("off");
			}
		}
	}

	private void OnTouchUp(Gesture gesture){
		if(selCardImg == null) return;

		touch = Camera.main.ScreenToWorldPoint(gesture.position);

		if(IsDropZone(touch)){
			// An illegal card, or a drop outside the zone, snaps back to where it was picked up.
			if(IsSubmitableCard(selCardImg.card))
				StartCoroutine(_StartSubmit());
			else DeactivateSelectedCardImage();
		}else{
			DeactivateSelectedCardImage();
		}
		
		ShowColorDropZone("off");
	}

	private IEnumerator _StartSubmit(){
		// Touch handlers are removed first, so drags or deck taps during the animation can't start
		// a second action.
		ActivateTouch(false);
		yield return StartCoroutine(_SubmitCard(selCardImg.card));
		// The submitted card stays selected until the callback has returned.
		onSubmitActionComplete(selCardImg.card);
		selCardImg = null;
	}

	private IEnumerator _StartAddCards(){
		ActivateTouch(false);
		yield return StartCoroutine(_AddCards(offenseScore));
		onAddActionComplete();
	}

	private void ActivateSelectedCardImage(CardImage img, Vector3 touch){
		if(img == null) return;
		MusicPlayer.PlaySound("pickup");
		selCardImg = img;
		// The original position is saved so that DeactivateSelectedCardImage can restore it.
		selCardOriginPos = selCardImg.gameObject.transform.position;
		deltaTouch.x = selCardImg.gameObject.transform.position.x - touch.x;
		deltaTouch.y = selCardImg.gameObject.transform.position.y - touch.y;
	}

	private void DeactivateSelectedCardImage(){
		if(selCardImg == null) return;

		selCardImg.gameObject.SetPos(selCardOriginPos);
		selCardImg.gameObject.SetScaleXY(1);
		selCardImg = null;
	}

	private CardImage GetSelectedCardImage(Vector3 touch){
		int cnt = CardCnt;
		float minX, maxX, space;
		// Hit spans mirror _RefreshDockView. With dockW 10, cardW 2 and 6 cards, 10/6 is below 2,
		// so space is (10-2)/5 = 1.6. Cards 0 to 4 each take the 1.6-wide uncovered strip from
		// their left edge, and the last card takes its full width of 2.
		space = dockW / cnt >= cardW ? cardW : (dockW - cardW)/(cnt-1);
		for(int i = 0; i < cnt; i++){
			minX = holdingCardImgList[i].gameObject.transform.position.x - cardW*0.5f;
			maxX = i < cnt-1 ? minX + space : minX + cardW;
			if(minX < touch.x && touch.x <= maxX && cardMinY < touch.y && touch.y <= cardMaxY){
				return holdingCardImgList[i];
			}
		}
		return null;
	}

	private bool IsSubmitableCard(string[] card){
		// With offenseScore above 1, only cards the stack accepts as defense count as playable;
		// otherwise matching cards do.
		if(offenseScore > 1) return cardStack.IsDefenseCard(card);
		return cardStack.IsMatchCard(card);
	}

	private bool IsDropZone(Vector3 touch){
		return dropZoneMinX < touch.x && touch.x <= dropZoneMaxX && dropZoneMinY < touch.y && touch.y <= dropZoneMaxY;
	}

	public override IEnumerator _RefreshDockView(){
		if(CardCnt > 0){
			float time = 0.5f;
			float slope = 0;
			// Cards lie along a line tilted by cardAngle and centred on bakingCardImg, and slope
			// is half the distance from the first to the last card centre. For dockW 10 and cardW
			// 2, 3 cards fit at spacing 2 with slope 2. 6 cards squeeze to spacing 1.6 with slope
			// 4, which gives the same 8-unit span as 5 × 1.6.
			if(dockW / CardCnt >= cardW){
				cardSpace = cardW;
				slope = cardSpace * CardCnt * 0.5f - cardSpace * 0.5f;
			}else{
				cardSpace = (dockW - cardW) / (CardCnt-1);
				slope = dockW * 0.5f - cardW * 0.5f;
			}
			float xWid = slope*Mathf.Cos(cardAngle*Mathf.PI/180f);
			float yWid = slope*Mathf.Sin(cardAngle*Mathf.PI/180f);
			float minX = bakingCardImg.transform.position.x - xWid;
			float minY = bakingCardImg.transform.position.y - yWid;
			for(int i = 0; i < CardCnt; i++){
				holdingCardImgList[i].gameObject.SetActive(true);
				holdingCardImgList[i].ShowFace();
				// z is set at once rather than tweened, so the stacking order is right from the
				// first frame of the move.
				holdingCardImgList[i].gameObject.SetPosZ(GameInfo.ZINDEX_OF_CARDS_OF_DOCK - i*0.1f);
				Vector3 pos = new Vector3(minX + cardSpace*Mathf.Cos(cardAngle*Mathf.PI/180f)*i,
				                          minY + cardSpace*Mathf.Sin(cardAngle*Mathf.PI/180f)*i,
				                          GameInfo.ZINDEX_OF_CARDS_OF_DOCK - i*0.1f);
				iTween.MoveTo(holdingCardImgList[i].gameObject, pos, time);
			}
			// This waits one frame only, so the 0.5-second moves finish after the coroutine has
			// returned.
			yield return null;
		}
	}

	public override void ChangeShape(){
		// The window's callback stores the shape on the card stack before reporting it.
		shapeChoiceWin.Show(OnWindowSelectShape);
	}

	private void OnWindowSelectShape(string shape){
		cardStack.ChangeTargetShape(shape);
		onChangeShapeComplete(shape);
	}

	//OneCard
	public void ShowOneCardButton(string color){
		// Only "hide", "show", "red" and "disable" change anything; other strings are ignored.
		if(color == "hide"){
			oneCardBtn.gameObject.SetActive(false);
			oneCardBtnClickedImg.SetActive(false);
			oneCardBtnDisableImg.SetActive(false);
		}else if(color == "show"){
			oneCardBtn.gameObject.SetActive(true);
			oneCardBtnClickedImg.SetActive(false);
			oneCardBtnDisableImg.SetActive(false);
		}else if(color == "red"){
			oneCardBtn.gameObject.SetActive(false);
			oneCardBtnClickedImg.SetActive(true);
			oneCardBtnDisableImg.SetActive(false);
		}else if(color == "disable"){
			oneCardBtn.gameObject.SetActive(false);
			oneCardBtnClickedImg.SetActive(false);
			oneCardBtnDisableImg.SetActive(true);
		}
	}

	private void ShowColorDropZone(string color){
		if(color == "off"){
			dropZoneGreen.SetActive(false);
			dropZoneRed.SetActive(false);
		}else if(color == "green"){
			dropZoneGreen.SetActive(true);
			dropZoneRed.SetActive(false);
		}else if(color == "red"){
			dropZoneGreen.SetActive(false);
			dropZoneRed.SetActive(true);
		}
	}
}
