/*
 * Runs the game as one static instance reached through GetManager: Start caches HUD text, spawn
 * points and doors, then Update waits for Fire1 to begin a round, counts play time, spawns ghosts
 * at random doors and refreshes the HUD. GameOver ends the round, pans the camera home, destroys
 * the player and keeps the best score and time.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {
	public GameObject playerPrefab;
	public GameObject keyPrefab;
	public GameObject uiStartScreen;
	public GameObject uiPlayScreen;
	public GameObject EnemyGhost;

	[HideInInspector]
	public CameraMan theCamera;
	[HideInInspector]
	public GameObject ActivePlayer;

	// the UI elements to update
	public GameObject HighScoreElement;
	public GameObject HighTimeElement;
	public GameObject PlayTimeElement;
	public GameObject HealthElement;
	public GameObject KeysElement;
	public GameObject ScoreElement;

	[HideInInspector]
	public bool gameRunning = false;

	// list of spawn point positions in the level
	private List<Vector3> spawns;
	// list of doors in the level (for ghosts to find us)
	private List<Door> doors;

	// Game State
	private static GameManager instance;
	private Text timeBox;
	private Text healthBox;
	private Text keysBox;
	private Text scoreBox;
	private Text highScoreBox;
	private Text highTimeBox;

	private int score;
	private int highScore;
	private timedata highTime;
	private int maxSpawnghosts = 3;
	private List<GameObject> ActiveGhosts;

	// Game Data
	private float lastHealth;
	private int lastKeys;
	private timedata playTime;
	private int lastScore;

	public static GameManager GetManager(){
		return instance;
	}

	// Use this for initialization
	void Start () {
		instance = this;
		uiStartScreen.SetActive(true);
		uiPlayScreen.SetActive(false);
		theCamera = FindObjectOfType<CameraMan>();
		theCamera.GameRunning = false;

		// Get a run-time reference to our HUD elements
		timeBox = PlayTimeElement.GetComponent<Text>();
		healthBox = HealthElement.GetComponent<Text>();
		keysBox = KeysElement.GetComponent<Text>();
		scoreBox = ScoreElement.GetComponent<Text>();
		highScoreBox = HighScoreElement.GetComponent<Text>();
		highTimeBox = HighTimeElement.GetComponent<Text>();

		highTime = new timedata();

		ActiveGhosts = new List<GameObject>();

		// Find all spawn points and doors in the level now
		GameObject[] levelObjects = FindObjectsOfType<GameObject>();
		spawns = new List<Vector3>();
		doors = new List<Door>();
		foreach(GameObject go in levelObjects){
			// Matching is by exact object name, so only objects named PlayerSpawnPoint or Door are
			// collected.
			if(go.name == "PlayerSpawnPoint"){
				spawns.Add(go.transform.position);
			}
			if(go.name == "Door"){
				doors.Add(go.GetComponent<Door>());
			}
		}

		Debug.Log("Found " + spawns.Count.ToString() + " Spawn points");
		Debug.Log("Found " + doors.Count.ToString() + " Doors");
	}


	void Update () {
		// Start/Restart game
		if(!gameRunning){
			if(Input.GetButtonDown("Fire1")){
				Debug.Log("Start the Game");
				foreach(GameObject g in ActiveGhosts){
					Destroy(g);
				}
				ActiveGhosts.Clear();

				// Swap the UI elements around
				uiStartScreen.SetActive(false);
				uiPlayScreen.SetActive(true);

				// Set up new data
				lastHealth = 0;
				lastKeys = 0;
				// A score is never -1, so the first UpdateUI always writes the score box;
				// lastHealth 0 likewise forces the health text for a living player.
				lastScore = -1;
				score = 0;
				maxSpawnghosts = 1;

				playTime = new timedata();

				// Start game
				spawnPlayer();
				gameRunning = true;
				theCamera.GameRunning = true;
			}
		} else {

			// Update play time
			playTime.addDelta(Time.deltaTime);
			// changed stays true until UpdateUI calls playTime.ToString later this frame, so this
			// block runs once per new second; a fresh timedata starts changed at 0 seconds, so the
			// spawn check and 10 points also happen on the first frame.
			if(playTime.changed){
				// Every 5 seconds, spawn ghosts
				if(playTime.seconds % 5 == 0){
					Debug.Log ("Call Ghost Spawn");
					// The integer upper bound is exclusive: with maxSpawnghosts at 3 this gives 1
					// or 2 ghosts.
					int toSpawn = Random.Range(1, maxSpawnghosts);
					for(int i=0; i < toSpawn; i++){
						spawnGhost();
					}
					if(maxSpawnghosts < 7){
						// Raises the cap once per ten seconds until it is 7; the check also passes
						// at 0 seconds, so a round starting at 1 goes to 2 at once and reaches 7
						// at fifty seconds.
						if(playTime.seconds %10 == 0){
							maxSpawnghosts++;
						}
					}

					score += 10;
				}
			}


		// Update HUD
		UpdateUI();
		// Check for game over
			if(Input.GetButtonDown("Fire2")){
				Debug.Log("Kill Player");
				GameOver();
			}
		}
	}

	void UpdateUI(){
		// Update time if anything changed
		if(playTime.changed){
			timeBox.text = "Time " + playTime.ToString();
		}

		// Update Health and Keys
		Player plyr = ActivePlayer.GetComponent<Player>();
		if(plyr.health != lastHealth){
			lastHealth = plyr.health;
			healthBox.text = "Health: " + lastHealth.ToString("N0") + "%";
		}
		if(plyr.keyRing != lastKeys){
			lastKeys = plyr.keyRing;
			keysBox.text =  "Keys: " + lastKeys.ToString();
		}

		if(score != lastScore){
			lastScore = score;
			// D10 zero-pads to ten digits, so a score of 10 shows as 0000000010.
			scoreBox.text = "Score: " + lastScore.ToString("D10");
		}
	}

	void spawnPlayer(){
		// Get a spawn point at random
		int spawnPointId = Random.Range(0, spawns.Count);

		ActivePlayer = Instantiate(playerPrefab);
		ActivePlayer.transform.position = spawns[spawnPointId];
		theCamera.PersonOfInterest = ActivePlayer.transform;
	}

	void spawnGhost(){
		// Caps live ghosts at 11; a ghost leaves the count only through removeGhost or a restart,
		// and spawns at a random door's spawn point flattened to y 0.
		if(ActiveGhosts.Count < 11){
		GameObject ng = Instantiate(EnemyGhost);
		Vector3 spawnPos = FindRandomDoor().spawnPoint.transform.position;
		spawnPos.y = 0;
		ng.transform.position = spawnPos;
		ActiveGhosts.Add(ng);
		}
	}

	public void removeGhost(GameObject ghost){
		ActiveGhosts.Remove(ghost);
	}

	/// <summary>
	/// Measures from the active player's position and keeps the strictly largest distance, so ties
	/// keep the first door and an empty list returns null.
	/// </summary>
	public Door FindFurthestDoor(Door source){
		Door d = null;
		float maxDist = 0;
		foreach(Door s in doors){
			float sd = Vector3.Distance( ActivePlayer.transform.position, s.gameObject.transform.position);
			if(sd > maxDist){
				d = s;
				maxDist = sd;
			}
		}
		return d;
	}

	public Door FindRandomDoor(){
		return doors[Random.Range(0, doors.Count)];
	}

	public void GameOver(){
		uiStartScreen.SetActive( true);
		uiPlayScreen.SetActive( false);
		theCamera.GameRunning = false;
		theCamera.PanTo(Vector3.zero, 2);
		Destroy(ActivePlayer);
		gameRunning = false;

		// if the score is higher, update our high scores
		if(score > highScore){
			highScore = score;
			highScoreBox.text = "HighScore: " + highScore.ToString("D10");
		}
		// Compares total seconds through timedata's operator; highTime then refers to the same
		// object as playTime, which the next round replaces.
		if(playTime > highTime){
			highTime = playTime;
			highTimeBox.text = "Hightime: " + highTime.ToString();
		}

	}

	public void AwardPoints(int points){
		score += points;
	}
}
