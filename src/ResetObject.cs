/*
 * Remembers the starting position and the room it lies in, found from its offset to
 * CameraController.originPoint in half-screen steps. reset(x, y) restores the position only for
 * that room.
 */
using UnityEngine;

public class ResetObject : MonoBehaviour {

	public int resetRoomX;
	public int resetRoomY;
	public float resetX;
	public float resetY;

	void Start() {
		resetX = transform.position.x;
		resetY = transform.position.y;

		Debug.Log (CameraController.screenWidth);
		int xr,yr;
		if (resetX - CameraController.originPoint.x > 0) {
			xr = (int)Mathf.Floor ((resetX - CameraController.originPoint.x) / (CameraController.screenWidth*0.5f));
		} else {
			xr = (int)Mathf.Ceil ((resetX-CameraController.originPoint.x) / (CameraController.screenWidth*0.5f));
		}
		if (resetY -CameraController.originPoint.y > 0) {
			yr = (int)Mathf.Floor ((resetY-CameraController.originPoint.y) / (CameraController.screenHeight * 0.5f));
		} else {
			yr = (int)Mathf.Ceil ((resetY-CameraController.originPoint.y) / (CameraController.screenHeight * 0.5f));
		}

			// Half-screen counts are halved away from zero. With screenWidth 20, an x offset of 25
			// gives xr 2 and room 1, 35 gives xr 3 and room 2, and −25 gives xr −2 and room −1.
			if (xr >= 0)
				resetRoomX = (int)Mathf.Ceil (xr / 2.0f);
			else
				resetRoomX = (int)Mathf.Floor (xr / 2.0f);
			if (yr >= 0)
				resetRoomY = (int)Mathf.Ceil (yr / 2.0f);
			else
				resetRoomY = (int)Mathf.Floor (yr / 2.0f);
		
	}

	public void reset (int x, int y) {
		if (x == resetRoomX && y == resetRoomY) {
			transform.position=new Vector3(resetX,resetY,0);
		}
	}

}
