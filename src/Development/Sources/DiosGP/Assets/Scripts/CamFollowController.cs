using UnityEngine;

public class CamFollowController : MonoBehaviour {
	public Transform player;
	public float deathZoom = 0.6f;
	float normalSize;

	void LateUpdate () {
		Vector3 pos = transform.position;
		pos.x = player.position.x;
		transform.position = pos;
	}

	public void zoomOnDeath()
	{
		normalSize = GetComponent<Camera> ().orthographicSize;
		GetComponent<Camera> ().orthographicSize = normalSize * deathZoom;
	}

	public void moveCamBack()
	{
		GetComponent<Camera> ().orthographicSize = normalSize;
	}
}
