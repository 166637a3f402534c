/*
 * Swings the child sword through an arc around its parent and back on each DoSwing call, with the
 * swinging flag keeping one swing at a time; point and raise set the blade's tilt about the
 * parent's forward axis at the start and partway through the return.
 */
using UnityEngine;
using System.Collections;

public class Sword : MonoBehaviour {

	public bool swinging = false;
	public float swingArc = 90;
	public float swingSpeed = .2f;
	private float swingDone = 0;
	private float swingPosition = 0;
	private bool raised = true;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void DoSwing(){
		// limitation - we can only swing once at a time, bash buttons at your own risk.
		if(!swinging){
			Debug.Log ("ATTACK!");
			StartCoroutine("swing");
			swinging = true;
		}
	}

	IEnumerator point() {
		raised = false;
		transform.rotation = Quaternion.AngleAxis(-90, transform.parent.forward);
		yield return null;
	}

	IEnumerator raise(){
		raised = true;
		transform.rotation = Quaternion.AngleAxis(0, transform.parent.forward);
		yield return null;
	}

	IEnumerator swing(){
		StartCoroutine("point");
		swingDone = 0;
		while(swingDone < swingArc){
			// With arc 90 and speed .2, a 0.02 second frame gives 9 degrees, so the sweep takes
			// ten frames; Min trims the last step so the total lands exactly on swingArc.
			float segment = Mathf.Min(swingArc * ((Time.deltaTime)/swingSpeed), swingArc - swingDone);
			swingDone += segment;
			swingPosition += segment;
			transform.RotateAround(transform.parent.position, Vector3.up,  -segment);
			yield return null;
		}

		swingDone = 0;
		while(swingDone < swingArc){
			float raiseSegment = swingArc/4;
			float segment = Mathf.Min(swingArc * ((Time.deltaTime)/swingSpeed), swingArc - swingDone);
			swingDone += segment;
			swingPosition -= segment;
			if(!raised) {
				// Raises the blade once the return passes a quarter of the arc, 22.5 degrees for a
				// 90 degree arc; raised stops it restarting every frame.
				if(swingDone > raiseSegment){
					StartCoroutine("raise");
				}
			}
			transform.RotateAround(transform.parent.position, Vector3.up,  +segment);
			yield return null;
		}
		swinging = false;
		yield return null;
	}

	void OnTriggerEnter(Collider other){
		Debug.Log ("Sword hit: " + other.gameObject.name);
	}
}
