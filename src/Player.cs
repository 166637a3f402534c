using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour {
	private CharacterController controller;

	public float health = 100;
	public float maxSpeed = 10.0f;
	public float gravity = 20.0f;

	[HideInInspector]
	public bool inDoorway = false;
	[HideInInspector]
	public Door nearDoor;
	[HideInInspector]
	public Door targetDoor;

	[HideInInspector]
	public Sword MySword;

	private Vector3 moveDirection = Vector3.zero;
	private Vector3 look = Vector3.zero;
	[HideInInspector]
	public int keyRing = 10;

	// Use this for initialization
	void Start () {
		controller = GetComponent<CharacterController>();
		MySword = GetComponentInChildren<Sword>();
	}
	
	// Update is called once per frame
	void Update () {
		DoMovement();
		DoButtons();
	}

	void DoButtons(){
		// "attack"
		if(Input.GetButtonDown("Fire3")){
			MySword.DoSwing();
		}

		// Fire1 - uses a key at a door
		// only works if we have a valid door trigger, with keys and a door attached
		if(Input.GetButtonDown("Fire1") && inDoorway && keyRing>0){
			Debug.Log ("Use Door");
			// This tells the door to open if it's not already moving;
			if(nearDoor.use()){
				// pick a good destimation
				targetDoor = GameManager.GetManager().FindFurthestDoor(nearDoor);

				// Burn a key
				KeyUsed();

				// move to the new door location
				GoToDoor();
			}
		}
	}

	void DoMovement(){
		// If we're standing on the floor, calculate our movement direction
		if(controller.isGrounded) {
			moveDirection = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
			moveDirection *= maxSpeed;
		} else {
			// if we're not standing on anything, add in some falling - note that the character
			// controller has a thing to prevent us falling through stuff, so this is really
			// only neccessary if we JUMP somewhere.
			moveDirection.y -= gravity * Time.deltaTime;
		}

		// A tiny bit of optimization - only move if some input is present
		if(moveDirection != Vector3.zero){
			controller.Move(moveDirection * Time.deltaTime);
		}

		// Calculate look direction
		look = new Vector3(Input.GetAxis("LookX"), 0, Input.GetAxis("LookY"));
		// and set it:
		if(look != Vector3.zero){
			// Normalize it, to remove strafe-walk
			look.Normalize();
			transform.forward = look;
		}

	}

	public void KeyCollected(){
		keyRing++;
		Debug.Log ("Collected key, now have " + keyRing.ToString() + " keys");
	}

	public void KeyUsed(){
		keyRing--;
		Debug.Log ("Used key, now have " + keyRing.ToString() + " keys");
	}

	// A bunch of stuff to move the player to a different door
	void GoToDoor() {
		// move the camera and the character to the new location
		CharacterController charcol = GetComponent<CharacterController>();
		Collider col = GetComponentInChildren<Collider>();
		// Both colliders are off during the trip so door and key triggers do not fire and the
		// controller does not block the move.
		charcol.enabled = false;
		col.enabled = false;
		targetDoor.use();
		StartCoroutine("UsingDoor");
	}

	IEnumerator UsingDoor() {
		// Starts panning to the target door
		GameManager.GetManager().theCamera.PanTo(targetDoor.spawnPoint.transform.position, nearDoor.openSpeed);

		// wait for the door to open and then move the player inside
		while(!nearDoor.opened){
			yield return null;
		}
		transform.position = targetDoor.spawnPoint.transform.position;

		Collider col = GetComponentInChildren<Collider>();
		col.enabled = true;
		CharacterController charcol = GetComponent<CharacterController>();
		charcol.enabled = true;
	}

	public void Hit(float damage){
		health -= damage;
		if(health <= 0){
			Die ();
		}
	}

	void Die() {
		GameManager.GetManager().GameOver();
	}

}
