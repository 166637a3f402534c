// A placeholder level in code, standing in for the engine scene that is not written: blank objects
// where the scene has art, laid out and wired as the scene's inspector fields would be.
using UnityEngine;
using UnityEngine.UI;

public static class Level {
	/// <summary>
	/// Lays out the level and returns the manager wired to it; every object made here joins the
	/// scene at once.
	/// </summary>
	public static GameManager Build() {
		GameObject camera = Make("Main Camera", new Vector3(0, 5, -10));
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraMan>();

		Make("PlayerSpawnPoint", new Vector3(-3, 0, 0));
		Make("PlayerSpawnPoint", new Vector3(3, 0, 0));

		// Each door is turned to face the centre, so its spawn point, 1.5 ahead on the door's own
		// z, lies toward the middle: the door at (0, 0, 12) gets one at (0, 0, 10.5).
		foreach(Vector3 at in new[] { new Vector3(0, 0, 12), new Vector3(-12, 0, -8), new Vector3(12, 0, -8) }) {
			GameObject door = Make("Door", at);
			door.transform.LookAt(Vector3.zero);
			Door d = door.AddComponent<Door>();
			Sphere(door, 1.5f, true);
			d.theDoor = Make("DoorLeaf", Vector3.zero, door);
			d.spawnPoint = Make("DoorSpawnPoint", new Vector3(0, 0, 1.5f), door);
		}

		GameObject torch = Make("Torch", new Vector3(6, 2, 12));
		torch.AddComponent<Torch>();
		Make("Flame", new Vector3(0, 0.5f, 0), torch).AddComponent<Light>();

		// A key lying in the level, apart from the key template made further down.
		Key(new Vector3(0, 0, 4));

		// The player, ghost and key here are templates at the origin; they leave the scene at the
		// end of Build, so only copies of them are found or stepped.
		GameObject player = Make("Player", Vector3.zero);
		player.AddComponent<Player>();
		player.AddComponent<CharacterController>();
		GameObject sword = Make("Sword", new Vector3(0.6f, 0, 0.6f), player);
		sword.AddComponent<Sword>();
		Sphere(sword, 0.4f, true);
		GameObject ghost = Make("EnemyGhost", Vector3.zero);
		// The ghost's sphere is solid, not a trigger, yet it still touches the sword, because a
		// pair needs only one trigger.
		Sphere(ghost, 0.5f, false);
		GameObject keyPrefab = Key(Vector3.zero);

		GameManager manager = Make("GameManager", Vector3.zero).AddComponent<GameManager>();
		manager.playerPrefab = player;
		manager.keyPrefab = keyPrefab;
		manager.EnemyGhost = ghost;
		manager.uiStartScreen = Make("StartScreen", Vector3.zero);
		// Labels are found in the order they are made, so the screen texts join in this order; the
		// first label needs no field.
		Label(manager.uiStartScreen, "Press Fire1 to start");
		manager.HighScoreElement = Label(manager.uiStartScreen, "HighScore: 0000000000");
		manager.HighTimeElement = Label(manager.uiStartScreen, "Hightime: 00:00:00");
		manager.uiPlayScreen = Make("PlayScreen", Vector3.zero);
		manager.PlayTimeElement = Label(manager.uiPlayScreen, "");
		manager.HealthElement = Label(manager.uiPlayScreen, "");
		manager.KeysElement = Label(manager.uiPlayScreen, "");
		manager.ScoreElement = Label(manager.uiPlayScreen, "");

		// This comes after the fields are set: the fields keep the templates, while the templates
		// drop out of finds, frames and triggers.
		Scene.MakePrefab(player);
		Scene.MakePrefab(ghost);
		Scene.MakePrefab(keyPrefab);
		return manager;
	}

	static GameObject Make(string name, Vector3 localPosition, GameObject parent = null) {
		GameObject made = new GameObject(name);
		// With a null parent the object sits at the root, where its local position is its world
		// position.
		made.transform.parent = parent?.transform;
		made.transform.localPosition = localPosition;
		return made;
	}

	static void Sphere(GameObject on, float radius, bool isTrigger) {
		SphereCollider sphere = on.AddComponent<SphereCollider>();
		sphere.radius = radius;
		sphere.isTrigger = isTrigger;
	}

	static GameObject Key(Vector3 at) {
		GameObject made = Make("Key", at);
		made.AddComponent<key>().model = Make("KeyModel", new Vector3(0, 1, 0), made);
		Sphere(made, 0.5f, true);
		return made;
	}

	static GameObject Label(GameObject screen, string text) {
		GameObject made = Make("Text", Vector3.zero, screen);
		made.AddComponent<Text>().text = text;
		return made;
	}
}
