using UnityEngine;

/// <summary>
/// Shakes a UI element by turning it about z between two angles, switching every interval
/// seconds, until Reset.
/// </summary>
public class UIShaker : MonoBehaviour {

	private float interval;
	private float angle1;
	private float angle2;
	private float elapsed;
	private bool shaking;
	private bool paused;
	private bool atAngle1;

	public void ShakeVibrate (float interval, float angle1, float angle2) {
		this.interval = interval;
		this.angle1 = angle1;
		this.angle2 = angle2;
		elapsed = 0;
		shaking = true;
		paused = false;
		atAngle1 = true;
		SetAngle (angle1);
	}

	void Update () {
		if (shaking && !paused) {
			elapsed += Time.deltaTime;
			if (elapsed >= interval) {
				elapsed = 0;
				atAngle1 = !atAngle1;
				SetAngle (atAngle1 ? angle1 : angle2);
			}
		}
	}

	void SetAngle (float angle) {
		transform.localEulerAngles = new Vector3 (0, 0, angle);
	}

	public void Pause () {
		paused = true;
	}

	public void Resume () {
		paused = false;
	}

	/// <summary>
	/// Stops the shake and turns the element back upright.
	/// </summary>
	public void Reset () {
		shaking = false;
		paused = false;
		SetAngle (0);
	}
}
