/*
 * Opens a confirm window when Escape is pressed. Yes quits the application and No hides the
 * window, and both play the button sound.
 */
using UnityEngine;

public class QuitWin : MonoBehaviour {

	public tk2dUIItem yesBtn;
	public tk2dUIItem noBtn;
	public GameObject win;

	void Awake(){
		yesBtn.OnClickUIItem += OnButtonClick;
		noBtn.OnClickUIItem += OnButtonClick;
		win.SetActive(false);
	}

	void Update(){
		if(Input.GetKeyDown(KeyCode.Escape)){
			win.SetActive(true);
		}
	}

	private void OnButtonClick(tk2dUIItem btn){
		MusicPlayer.PlaySound("button");
		if(btn == yesBtn){
			Application.Quit();
		}else if(btn == noBtn){
			win.SetActive(false);
		}
	}
}
