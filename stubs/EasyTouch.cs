// Stand-in for EasyTouch's touch events (EasyTouch, Gesture): the start program raises them.
using System;
using UnityEngine;

public class Gesture {
	public Vector2 position;
}

public static class EasyTouch {
	public static event Action<Gesture> On_TouchStart;
	public static event Action<Gesture> On_TouchDown;
	public static event Action<Gesture> On_TouchUp;

	/// <summary>
	/// Touches come only from these three calls, never from device input as in EasyTouch.
	/// </summary>
	public static void TouchStart(Vector2 position) {
		Raise(On_TouchStart, position);
	}

	public static void TouchDown(Vector2 position) {
		Raise(On_TouchDown, position);
	}

	public static void TouchUp(Vector2 position) {
		Raise(On_TouchUp, position);
	}

	private static void Raise(Action<Gesture> handlers, Vector2 position) {
		if (handlers != null) {
			Gesture gesture = new Gesture();
			gesture.position = position;
			handlers(gesture);
		}
	}
}
