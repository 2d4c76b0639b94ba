/*
 * Extension methods for GameObject that set world position or local scale directly. The
 * single-axis and two-value overloads read the current position, so the other axes keep their
 * values.
 */
using UnityEngine;

public static class WWExtendedGameObject {
	public static void SetPos(this GameObject go, Vector3 pos) {
		go.transform.position = pos;
	}
	
	public static void SetPos(this GameObject go, float x, float y, float z) {
		go.transform.position = new Vector3(x, y, z);
	}
	
	public static void SetPos(this GameObject go, float x, float y) {
		float z = go.transform.position.z;
		go.transform.position = new Vector3(x, y, z);
	}
	
	public static void SetPosX(this GameObject go, float x){
		float y = go.transform.position.y;
		float z = go.transform.position.z;
		go.transform.position = new Vector3(x, y, z);
	}
	
	public static void SetPosY(this GameObject go, float y){
		float x = go.transform.position.x;
		float z = go.transform.position.z;
		go.transform.position = new Vector3(x, y, z);
	}
	
	public static void SetPosZ(this GameObject go, float z){
		float x = go.transform.position.x;
		float y = go.transform.position.y;
		go.transform.position = new Vector3(x, y, z);
	}
	
	public static void SetScale(this GameObject go, Vector3 scale){
		go.transform.localScale = scale;
	}
	
	public static void SetScaleXY(this GameObject go, float scale){
		// Z scale is always replaced with 1, whatever it was before.
		go.transform.localScale = new Vector3(scale, scale, 1);
	}
}
