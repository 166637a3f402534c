// Stand-in for the Unity engine's scene and frame loop: what the host calls to lay out a level and
// step frames.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class Scene {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();
		internal static List<GameObject> doomed = new List<GameObject>();
		static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		// Empties the scene and the input for a fresh level.
		public static void Clear() {
			objects.Clear();
			routines.Clear();
			doomed.Clear();
			started.Clear();
			touching.Clear();
			Input.pressed.Clear();
			Input.axes.Clear();
		}

		// Takes a prefab, with its children, out of the scene: no find, frame or trigger sees it.
		public static void MakePrefab(GameObject prefab) {
			Remove(prefab);
		}

		public static void Frame(float deltaTime) {
			Time.deltaTime = deltaTime;
			List<MonoBehaviour> behaviours = Live<MonoBehaviour>();
			foreach(MonoBehaviour b in behaviours) {
				if(started.Add(b)) {
					b.Send("Start");
				}
			}
			foreach(MonoBehaviour b in behaviours) {
				if(b.enabled) {
					b.Send("Update");
				}
			}
			foreach(var r in routines.ToArray()) {
				if(!objects.Contains(r.owner.gameObject) || !r.routine.MoveNext()) {
					routines.Remove(r);
				}
			}
			Trigger();
			foreach(GameObject go in doomed) {
				Remove(go);
			}
			doomed.Clear();
			Input.pressed.Clear();
		}

		// The active objects of the scene and their components.
		internal static List<T> Live<T>() {
			return objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.Prepend<Object>(go)).OfType<T>().ToList();
		}

		// Pairs that stop touching because a collider went away or was turned off get no exit.
		static void Trigger() {
			List<Collider> live = Live<Collider>().Where(c => c.enabled).ToList();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for(int i = 0; i < live.Count; i++) {
				for(int j = i + 1; j < live.Count; j++) {
					Collider a = live[i], b = live[j];
					if((a.isTrigger || b.isTrigger) && Root(a.transform) != Root(b.transform)
						&& Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius) {
						now.Add((a, b));
					}
				}
			}
			foreach(var pair in now.Where(p => !touching.Contains(p)).ToList()) {
				Send(pair, "OnTriggerEnter");
			}
			foreach(var pair in touching.Where(p => !now.Contains(p) && live.Contains(p.Item1) && live.Contains(p.Item2)).ToList()) {
				Send(pair, "OnTriggerExit");
			}
			touching = now;
		}

		static void Send((Collider, Collider) pair, string message) {
			foreach(MonoBehaviour b in pair.Item1.gameObject.components.OfType<MonoBehaviour>().ToList()) {
				b.Send(message, pair.Item2);
			}
			foreach(MonoBehaviour b in pair.Item2.gameObject.components.OfType<MonoBehaviour>().ToList()) {
				b.Send(message, pair.Item1);
			}
		}

		static Transform Root(Transform t) {
			return t.parent == null ? t : Root(t.parent);
		}

		static void Remove(GameObject go) {
			objects.Remove(go);
			foreach(Transform child in go.transform.children) {
				Remove(child.gameObject);
			}
		}
	}
}
