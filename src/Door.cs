using UnityEngine;
using System.Collections;

public class Door : MonoBehaviour {
	public GameObject theDoor = null;
	public float openSpeed = 1;

	public GameObject spawnPoint = null;

	public bool opened = false;
	private bool moving = false;
	private Quaternion original;

	// Use this for initialization
	void Start () {
		original = theDoor.transform.rotation;
	}
	
	// Update is called once per frame
	void Update () {
		// if we're open, but not moving, then we need to close the door
		if(opened && !moving){
			StartCoroutine("Close");
		}
	}

	void OnTriggerEnter(Collider other){
		if(!opened){
			if( other.gameObject == GameManager.GetManager().ActivePlayer){
				Player p = other.gameObject.GetComponent<Player>();
				p.inDoorway = true;
				p.nearDoor = this;
			}
		}
	}
	void OnTriggerExit(Collider other){
		if( other.gameObject == GameManager.GetManager().ActivePlayer){
			Player p = other.gameObject.GetComponent<Player>();
			p.inDoorway = false;
			p.nearDoor = null;
		}
	}

	// An external method to open the door, and then auto-close after the alotted time.
	public bool use(){
		// moving is set while the door opens or closes, so it opens only from rest.
		if(!moving){
			StartCoroutine("Open");
			return true;
		} else {
			return false;
		}
	}

	IEnumerator Open(){
		moving = true;
		float turned = 0;
		// Rotation steps by frame time, so it overshoots 90 degrees slightly; Close resets to the
		// saved rotation for that reason.
		while(turned <= 90){
			float segment = 90f * Time.deltaTime;
			turned += segment;
			theDoor.transform.Rotate (new Vector3(0,-segment,0));
			yield return null;
		}

		moving = false;
		this.opened = true;

		yield return null;
	}
	IEnumerator Close(){
		moving = true;
		float turned = 0;
		while(turned <= 90){
			float segment = 90f * Time.deltaTime;
			turned += segment;
			theDoor.transform.Rotate (new Vector3(0,segment,0));
			yield return null;
		}
		theDoor.transform.rotation = original;
		this.opened = false;
		moving = false;
	}
}
