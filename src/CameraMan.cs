using UnityEngine;
using System.Collections;

public class CameraMan : MonoBehaviour {

	private Camera gamecamera;

	public bool GameRunning = false;

	public Transform PersonOfInterest;
	private Vector3 target;
	private Vector3 panTarget;
	private float panTime;
	private bool doingPanTo = false;
	// Use this for initialization
	void Start () {
		gamecamera = GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update () {
	
		if(!doingPanTo){
			if(GameRunning){
				target = PersonOfInterest.localPosition;
			} else {
				target = Vector3.zero;
			}
		}

		gamecamera.transform.LookAt (target);
		Vector3 newCameraTarget = gamecamera.transform.position;
		// Change X target if needed
		if(Mathf.Abs( gamecamera.transform.position.x - target.x) > 0.01) {
			newCameraTarget.x = target.x;
		}
		// Zoom out to keep in view whilst moving
		if(Mathf.Abs( gamecamera.transform.position.z - target.z) < 5) {
			// Within 5 units of the target on z the camera rises above its base height of 5, up to
			// 10 when level; e.g. 2 units away gives y = 8.
			newCameraTarget.y = 5 + (5 - Mathf.Abs( gamecamera.transform.position.z - target.z));
		} else {
			newCameraTarget.y = 5f;
		}

		// Moves at most 0.0333 units per frame, so the speed of the follow depends on frame rate.
		gamecamera.transform.position = Vector3.MoveTowards(gamecamera.transform.position, newCameraTarget, 0.0333333333f);
	}



	public void PanTo(Vector3 newPos, float time){
		panTarget = newPos;
		panTime = time;
		StartCoroutine("DoPanTo");
	}

	IEnumerator DoPanTo(){
		// While set, Update stops choosing a target, so the pan owns the target until it ends.
		doingPanTo = true;
		float panned = 0;
		while(panned < panTime){
			// Each frame closes the gap by deltaTime over the pan time left, so the target is
			// reached when the loop's panTime seconds run out.
			target = Vector3.MoveTowards(target, panTarget, Vector3.Distance(target, panTarget) * (Time.deltaTime / (panTime - panned)));
			yield return null;
			panned += Time.deltaTime;
		}
		doingPanTo = false;

	}
}
