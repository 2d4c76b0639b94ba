/*
 * Switches between the main page and the game area and runs game-event coroutines. ShowMainPage
 * stores a callback and shows the main page. _PlayMainOpeningAnim hides that page, reveals the
 * centre box and calls the callback after 0.5 seconds. The other coroutines log a message and wait
 * one frame, or one second for game start, and then call their callback when one is given.
 */
using UnityEngine;
using System.Collections;

public class GameAnimation : MonoBehaviour {
	public delegate void OnAnimComplete();
	/// <summary>
	/// Set by ShowMainPage and handed to the opening coroutine when the two-player button is
	/// clicked.
	/// </summary>
	private OnAnimComplete onAnimComplete;
	
	public GameObject mainPageWin;
	public tk2dUIItem playBtn;
	public tk2dUIItem player2Btn;
	public tk2dUIItem player3Btn;
	public tk2dUIItem player4Btn;
	
	public GameObject centerGameObjectBox;
	
	private void OnButtonClick(tk2dUIItem btn) {
		if (btn == player2Btn) {
			MusicPlayer.PlaySound("button");
			StartCoroutine(_PlayMainOpeningAnim(onAnimComplete));
		}
	}
	
	public void ShowMainPage(OnAnimComplete onComplete) {
		onAnimComplete = onComplete;
		mainPageWin.SetActive(true);
		centerGameObjectBox.SetActive(false);
	}

	/// <summary>
	/// Calls onComplete without a null check, so it needs a callback.
	/// </summary>
	private IEnumerator _PlayMainOpeningAnim(OnAnimComplete onComplete) {
		mainPageWin.SetActive(false);
		centerGameObjectBox.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		
		onComplete();
		onComplete = null;
	}
	
	/// <summary>
	/// OneCardGame yields on this before the first turn, so the one-second wait delays the start of
	/// play.
	/// </summary>
	public IEnumerator _PlayGameStart(OnAnimComplete onComplete = null) {
		Debug.LogWarning("TODO");
		yield return new WaitForSeconds(1f);
		
		if (onComplete != null) {
			onComplete();
		}
	}
	
	public IEnumerator _PlayDefenseSuccess(OnAnimComplete onComplete) {
		Debug.LogWarning("TODO");
		print("*********** Defense Success! ************");
		yield return null;
		
		if (onComplete != null) {
			onComplete();
		}
	}
	
	public IEnumerator _PlayDefenseFail(OnAnimComplete onComplete) {
		Debug.LogWarning("TODO");
		print("*********** Defense Fail.... ************");
		yield return null;
		
		if (onComplete != null) {
			onComplete();
		}
	}
	
	public IEnumerator _PlayOffense(OnAnimComplete onComplete) {
		Debug.LogWarning("TODO");
		print("*********** Offense! ************");
		yield return null;

		if (onComplete != null) {
			onComplete();
		}
	}
	
	public IEnumerator _PlayWin(OnAnimComplete onComplete) {
		Debug.LogWarning("TODO");
		print("*********** WIN! ************");
		yield return null;

		if (onComplete != null) {
			onComplete();
		}
	}
	
	public IEnumerator _PlayLose(OnAnimComplete onComplete) {
		Debug.LogWarning("TODO");
		print("*********** LOSE... ************");
		yield return null;

		if (onComplete != null) {
			onComplete();
		}
	}

}
