/*
 * Opens an Android market page for another app when one of four buttons is pressed. Each button
 * appends its own package id to the details URI, and the button sound plays before the page opens.
 */
using UnityEngine;

public class PlayAgainWin : MonoBehaviour {
	public tk2dUIItem tamonBtn;
	public tk2dUIItem eggmonBtn;
	public tk2dUIItem makeupBtn;
	public tk2dUIItem demoBtn;

	private void Awake() {
		tamonBtn.OnClickUIItem += OnButtonClick;
		eggmonBtn.OnClickUIItem += OnButtonClick;
		makeupBtn.OnClickUIItem += OnButtonClick;
		demoBtn.OnClickUIItem += OnButtonClick;
	}
	
	private void OnButtonClick(tk2dUIItem btn) {
		string marketLink = "market://details?id=";
		if (btn == tamonBtn) {
			marketLink += "kr.ralritra.new_tamon";
		} else if (btn == eggmonBtn) {
			marketLink += "kr.ralritra.eggmon";
		} else if (btn == makeupBtn) {
			marketLink += "kr.ralritra.makeup";
		} else if (btn == demoBtn) {
			marketLink += "com.ixvavo.tamagomonster";
		}
		MusicPlayer.PlaySound("button");
		Application.OpenURL(marketLink);
	}
}
