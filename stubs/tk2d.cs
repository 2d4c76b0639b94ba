// Stand-ins for 2D Toolkit's sprite, text mesh and UI button (tk2dSprite, tk2dTextMesh, tk2dUIItem):
// nothing is drawn; each keeps what it would show, for the start program's `show`.
using System;
using UnityEngine;

public class tk2dSprite : MonoBehaviour {
	public string spriteName;

	public void SetSprite(string name) {
		spriteName = name;
	}
}

public class tk2dTextMesh : MonoBehaviour {
	public string text;

	/// <summary>
	/// What the last Commit showed.
	/// </summary>
	public string shownText;

	public void Commit() {
		shownText = text;
	}
}

public class tk2dUIItem : MonoBehaviour {
	public event Action<tk2dUIItem> OnClickUIItem;

	/// <summary>
	/// Called by the start program for a click on the item.
	/// </summary>
	public void Click() {
		if (OnClickUIItem != null) {
			OnClickUIItem(this);
		}
	}
}
