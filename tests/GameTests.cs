using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The stand-in's scene is shared state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays a fresh copy of the example's level through the stand-in's frame call and input.
public class GameTests {
	readonly GameManager manager;
	/// <summary>
	/// Debug.Log writes to the console, so messages from the scripts end up here for the asserts to
	/// search.
	/// </summary>
	readonly StringWriter log = new StringWriter();

	/// <summary>
	/// Scene.Clear must run before Build, or the previous test's objects would stay live. The one
	/// frame at the end runs every Start, so each test begins after setup.
	/// </summary>
	public GameTests() {
		Console.SetOut(log);
		Scene.Clear();
		UnityEngine.Random.InitState(1);
		manager = Level.Build();
		Wait(1 / 60f);
	}

	/// <summary>
	/// Read again on each use, so it follows whatever ActivePlayer refers to at that moment.
	/// </summary>
	Player player { get { return manager.ActivePlayer.GetComponent<Player>(); } }
	/// <summary>
	/// Texts on an inactive screen drop out, so this shows only what the visible screen holds.
	/// </summary>
	string shown { get { return string.Join(" | ", Object.FindObjectsOfType<Text>().Select(t => t.text)); } }
	GameObject[] ghosts { get { return Object.FindObjectsOfType<GameObject>().Where(g => g.name == "EnemyGhost(Clone)").ToArray(); } }

	/// <summary>
	/// Rounds to whole frames: 0.5 s is 30 frames, 1/60 s is one and 14.9 s is 894.
	/// </summary>
	void Wait(float seconds) {
		for(int i = 0; i < Math.Round(seconds * 60); i++) {
			Scene.Frame(1 / 60f);
		}
	}

	/// <summary>
	/// The button is cleared at the end of the frame, so it counts as down for one frame only.
	/// </summary>
	void Press(string button) {
		Input.Press(button);
		Wait(1 / 60f);
	}

	void StartGame() {
		Press("Fire1");
		Wait(1 / 60f);
	}

	/// <summary>
	/// Sets the axes to the unit direction and waits distance / maxSpeed. If maxSpeed were 10, a
	/// distance of 5 would take 0.5 s, 30 frames. The axes are then zeroed, since they hold their
	/// values.
	/// </summary>
	void WalkTo(Vector3 at) {
		float distance = Vector3.Distance(player.transform.position, at);
		Input.SetAxis("Horizontal", (at.x - player.transform.position.x) / distance);
		Input.SetAxis("Vertical", (at.z - player.transform.position.z) / distance);
		Wait(distance / player.maxSpeed);
		Input.SetAxis("Horizontal", 0);
		Input.SetAxis("Vertical", 0);
	}

	[Fact]
	public void StartScreenThenFire1StartsAGame() {
		Assert.Contains("Found 2 Spawn points\nFound 3 Doors", log.ToString());
		Assert.Equal("Press Fire1 to start | HighScore: 0000000000 | Hightime: 00:00:00", shown);
		Press("Fire1");
		Assert.False(manager.uiStartScreen.activeInHierarchy);
		Assert.True(manager.uiPlayScreen.activeInHierarchy);
		// The player comes in at one of the two spawn points, x = -3 or 3.
		Assert.Equal(3, Mathf.Abs(player.transform.position.x));
		Assert.Same(manager.ActivePlayer.transform, manager.theCamera.PersonOfInterest);
	}

	[Fact]
	public void ClockAndHudShowThePlay() {
		StartGame();
		Wait(61.5f);
		Assert.Equal("Time 00:01:01 | Health: 100% | Keys: 10 | Score: 0000000130", shown);
	}

	[Fact]
	public void GhostWavesStandAtDoorsAndScore() {
		StartGame();
		Vector3[] doorSpawns = Object.FindObjectsOfType<Door>().Select(d => d.spawnPoint.transform.position).ToArray();
		Wait(5);
		Assert.Equal(2, ghosts.Length);
		Assert.All(ghosts, g => Assert.Contains(g.transform.position, doorSpawns));
		Assert.Contains("Score: 0000000020", shown);
	}

	[Fact]
	public void AtMostElevenLiveGhostsAndRemovedOnesAreLeftAlone() {
		StartGame();
		Wait(120);
		// After 120 s there are eleven ghosts. Once removeGhost takes one out, a twelfth appears,
		// and after game over and a restart only the removed one is left.
		Assert.Equal(11, ghosts.Length);
		GameObject spared = ghosts[0];
		manager.removeGhost(spared);
		Wait(5);
		Assert.Equal(12, ghosts.Length);
		Press("Fire2");
		Press("Fire1");
		Assert.Equal(new[] { spared }, ghosts);
	}

	[Fact]
	public void WalksLooksAndFalls() {
		StartGame();
		float x = player.transform.position.x;
		Input.SetAxis("Horizontal", 1);
		Wait(0.5f);
		Assert.Equal(x + 5, player.transform.position.x, 0.2);
		Input.SetAxis("LookX", -1);
		// The player is raised to y = 3 to test falling: partway down after 0.25 s, and on the
		// floor at y = 0 one second later.
		player.transform.position = new Vector3(0, 3, 0);
		Wait(0.25f);
		Assert.InRange(player.transform.position.y, 1, 2.9f);
		Assert.Equal(-1, player.transform.forward.x, 0.001);
		Wait(1);
		Assert.Equal(0, player.transform.position.y);
	}

	[Fact]
	public void SwordSwingsOnceAndLogsWhatItHits() {
		StartGame();
		Sword sword = player.MySword;
		Vector3 rest = sword.transform.position;
		// The sword rests at (0.6, 0, 0.6) from the player and needs centres within 0.4 + 0.5 =
		// 0.9. With the player unturned, the ghost starts 1.5 away, so only a swing can bring the
		// hit.
		Object.Instantiate(manager.EnemyGhost).transform.position = player.transform.position + new Vector3(-0.9f, 0, 0.6f);
		Press("Fire3");
		Assert.True(sword.swinging);
		// A second press during the swing must not start another: the log holds a single ATTACK!.
		Press("Fire3");
		Wait(0.5f);
		Assert.False(sword.swinging);
		Assert.Single(log.ToString().Split("ATTACK!").Skip(1));
		Assert.Contains("Sword hit: EnemyGhost(Clone)", log.ToString());
		Assert.True(Vector3.Distance(rest, sword.transform.position) < 0.05f);
	}

	[Fact]
	public void KeyTakesThePlayerToTheFurthestDoor() {
		StartGame();
		Door[] doors = Object.FindObjectsOfType<Door>();
		Door near = doors.OrderBy(d => Vector3.Distance(d.transform.position, player.transform.position)).First();
		// The furthest door is measured from the near door's spawn point, where the player stands.
		Door furthest = doors.OrderBy(d => Vector3.Distance(d.transform.position, near.spawnPoint.transform.position)).Last();
		WalkTo(near.spawnPoint.transform.position);
		Assert.True(player.inDoorway);
		Assert.Same(near, player.nearDoor);
		Press("Fire1");
		Assert.Same(furthest, player.targetDoor);
		Assert.Contains("Used key, now have 9 keys", log.ToString());
		// The controller stays off while the player travels and is back on once the player reaches
		// the far spawn point.
		Assert.False(manager.ActivePlayer.GetComponent<CharacterController>().enabled);
		Press("Fire1");
		Assert.Equal(9, player.keyRing);
		Wait(1.2f);
		Assert.Equal(furthest.spawnPoint.transform.position, player.transform.position);
		Assert.True(manager.ActivePlayer.GetComponent<CharacterController>().enabled);
		Assert.False(near.use());
		Wait(1.2f);
		Assert.False(near.opened);
		WalkTo(Vector3.zero);
		Assert.False(player.inDoorway);
	}

	[Fact]
	public void DoorDoesNothingWithoutKeys() {
		StartGame();
		Door near = Object.FindObjectsOfType<Door>().OrderBy(d => Vector3.Distance(d.transform.position, player.transform.position)).First();
		player.keyRing = 0;
		WalkTo(near.spawnPoint.transform.position);
		Vector3 at = player.transform.position;
		Press("Fire1");
		Wait(1.2f);
		Assert.False(near.opened);
		Assert.Equal(at, player.transform.position);
		Assert.DoesNotContain("Use Door", log.ToString());
	}

	[Fact]
	public void KeysBobSpinExpireAndAreCollected() {
		StartGame();
		key lying = Object.FindObjectOfType<key>();
		Transform model = lying.model.transform;
		Vector3 position = model.position;
		Vector3 facing = model.forward;
		Wait(0.1f);
		Assert.NotEqual(position.y, model.position.y);
		Assert.NotEqual(facing, model.forward);
		WalkTo(lying.transform.position);
		Assert.Contains("Collected key, now have 11 keys", log.ToString());
		Assert.Contains("Keys: 11", shown);
		Assert.Null(Object.FindObjectOfType<key>());
		// A fresh key lasts between 894 and 906 frames, about 15 s.
		Object.Instantiate(manager.keyPrefab);
		Wait(14.9f);
		Assert.NotNull(Object.FindObjectOfType<key>());
		Wait(0.2f);
		Assert.Null(Object.FindObjectOfType<key>());
	}

	[Fact]
	public void HitsLowerHealthUntilTheGameIsOver() {
		StartGame();
		player.Hit(30);
		Wait(1 / 60f);
		Assert.Contains("Health: 70%", shown);
		// The second hit ends the game at once, with no frame stepped.
		player.Hit(70);
		Assert.False(manager.gameRunning);
		Assert.True(manager.uiStartScreen.activeInHierarchy);
	}

	[Fact]
	public void GameOverKeepsRecordsOnlyWhenBeaten() {
		StartGame();
		Wait(6.5f);
		Press("Fire2");
		Wait(3);
		Assert.Equal("Press Fire1 to start | HighScore: 0000000020 | Hightime: 00:00:06", shown);
		Assert.Null(Object.FindObjectOfType<Player>());
		Assert.Equal(0, manager.theCamera.transform.position.x, 0.01);
		// The second game runs 2 s and beats neither record, so both records stay as they were.
		StartGame();
		Assert.Contains("Time 00:00:00 | Health: 100% | Keys: 10 | Score: 0000000010", shown);
		Wait(2);
		Press("Fire2");
		Assert.Equal("Press Fire1 to start | HighScore: 0000000020 | Hightime: 00:00:06", shown);
	}

	[Fact]
	public void CameraFollowsRisesLooksAndPans() {
		StartGame();
		Transform camera = manager.theCamera.transform;
		WalkTo(new Vector3(3, 0, -7));
		Wait(3);
		Assert.Equal(3, camera.position.x, 0.01);
		// The camera settles over the player's x at height 7, then holds 3 s of panning toward x =
		// -20 before it comes back.
		Assert.Equal(7, camera.position.y, 0.01);
		Vector3 toPlayer = player.transform.position - camera.position;
		toPlayer.Normalize();
		Assert.True(Vector3.Distance(toPlayer, camera.forward) < 0.01f);
		manager.theCamera.PanTo(new Vector3(-20, 0, -7), 2);
		Wait(2);
		Assert.InRange(camera.position.x, -2, 0);
		Wait(3);
		Assert.Equal(3, camera.position.x, 0.01);
	}

	[Fact]
	public void TorchFlickers() {
		// No game is started: the torch flickers from the moment the level is built.
		Light flame = Object.FindObjectOfType<Light>();
		Vector3 basePosition = flame.transform.position;
		float[] intensities = Enumerable.Range(0, 120).Select(i => {
			Wait(1 / 60f);
			Assert.True(Vector3.Distance(basePosition, flame.transform.position) < 0.02f);
			return flame.intensity;
		}).ToArray();
		Assert.All(intensities, i => Assert.InRange(i, 0.5f, 1.5f));
		Assert.InRange(intensities.Distinct().Count(), 16, 25);
		Assert.NotEqual(basePosition, flame.transform.position);
	}

	[Fact]
	public void AwardedPointsShowInTheScore() {
		StartGame();
		manager.AwardPoints(25);
		Wait(1 / 60f);
		// The game starts with a score of 10, so an award of 25 shows 35.
		Assert.Contains("Score: 0000000035", shown);
	}
}
