/*
 * Holds shared static read-only settings: a test-mode flag and four z-depth values, from 0 for the
 * background down to -8 for the UI.
 */
using UnityEngine;

public class GameInfo : MonoBehaviour {
	public static readonly bool TEST_MODE = false;
	
	public static readonly int ZINDEX_OF_BACKGROUND = 0;
	public static readonly int ZINDEX_OF_CARDS_OF_DOCK = -1;
	public static readonly int ZINDEX_OF_CARD_ANIMATIONING = -5;
	public static readonly int ZINDEX_OF_UI = -8;

}
