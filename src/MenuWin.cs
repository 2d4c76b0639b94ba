/*
 * Opens and closes an in-game menu window and toggles game sound through MusicPlayer.SoundOn.
 * Awake sends all three buttons to one handler and shows the rules in Korean when the system
 * language is Korean, and in English otherwise.
 */
using UnityEngine;

public class MenuWin : MonoBehaviour {
	public tk2dUIItem menuBtn;
	public tk2dUIItem soundBtn;
	public tk2dUIItem resumeBtn;
	public tk2dTextMesh soundBtnName;
	public GameObject koreanRule;
	public GameObject englishRule;
	public GameObject window;
	
	private bool isKorean;
	
	private void Awake() {
		menuBtn.OnClickUIItem += OnButtonClick;
		soundBtn.OnClickUIItem += OnButtonClick;
		resumeBtn.OnClickUIItem += OnButtonClick;
		
		isKorean = (Application.systemLanguage == SystemLanguage.Korean);
		koreanRule.SetActive(isKorean);
		englishRule.SetActive(!isKorean);
		
		window.SetActive(false);
	}
	
	private void OnButtonClick(tk2dUIItem btn) {
		if (btn == menuBtn) {
			window.SetActive(true);
			RefreshSoundButtonName();
		} else if (btn == soundBtn) {
			MusicPlayer.SoundOn = !MusicPlayer.SoundOn;
			RefreshSoundButtonName();
		} else if (btn == resumeBtn) {
			window.SetActive(false);
		}
		
		MusicPlayer.PlaySound("button");
	}
	
	/// <summary>
	/// The label names the action a click will take, so it reads "Sound Off" while sound is on.
	/// </summary>
	private void RefreshSoundButtonName() {
		if (MusicPlayer.SoundOn) {
			soundBtnName.text = "Sound Off";
			soundBtnName.Commit();
		} else {
			soundBtnName.text = "Sound On";
			soundBtnName.Commit();
		}
	}
}
