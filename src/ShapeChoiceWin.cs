/*
 * Shows a four-button window, passes the chosen one-letter shape code to the callback given to
 * Show, then hides itself.
 */
using UnityEngine;

public class ShapeChoiceWin : MonoBehaviour {
	public delegate void OnChoiceShape(string shape);
	private OnChoiceShape onChoiceShape;

	public GameObject win;
	public tk2dUIItem sBtn;
	public tk2dUIItem cBtn;
	public tk2dUIItem hBtn;
	public tk2dUIItem dBtn;

	void Awake(){
		sBtn.OnClickUIItem += OnButtonClick;
		cBtn.OnClickUIItem += OnButtonClick;
		hBtn.OnClickUIItem += OnButtonClick;
		dBtn.OnClickUIItem += OnButtonClick;
		win.SetActive(false);
	}

	private void OnButtonClick(tk2dUIItem btn){
		MusicPlayer.PlaySound("button");
		string shape = string.Empty;
		if(btn == sBtn){
			shape = "s";
		}else if(btn == cBtn){
			shape = "c";
		}else if(btn == hBtn){
			shape = "h";
		}else if(btn == dBtn){
			shape = "d";
		}
		// A click from any other item passes an empty string. Show must have run first so that the
		// callback is set.
		onChoiceShape(shape);
		win.SetActive(false);
	}

	public void Show(OnChoiceShape onChoiceShape){
		this.onChoiceShape = onChoiceShape;
		win.SetActive (true);
	}
}
