/*
 * When an object named Player enters the trigger and curLevel is no greater than reqLevel,
 * SaveManager.NextLevel loads toLoad.
 */
using UnityEngine;

public class SceneTrans : MonoBehaviour {

	public string toLoad;

	public int reqLevel;

	void OnTriggerEnter2D(Collider2D other) {
		if (CameraController.curLevel <= reqLevel && other.gameObject.name == "Player") {
			SaveManager.NextLevel (toLoad);
		}
	}
}
