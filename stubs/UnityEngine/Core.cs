// Stand-in for the Unity engine's objects, components and services, which exist only inside the
// engine: the members the scripts call, and those the host needs to build a level.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine {
	public class Object {
		public string name;

		// Copies a GameObject with its children and components; references into the original
		// point into the copy.
		public static T Instantiate<T>(T original) where T : Object {
			Dictionary<object, object> copies = new Dictionary<object, object>();
			GameObject copy = (original as GameObject).Copy(null, copies);
			copy.name += "(Clone)";
			foreach(KeyValuePair<object, object> pair in copies) {
				if(pair.Key is Component && !(pair.Key is Transform)) {
					for(Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType) {
						foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
							object value = f.GetValue(pair.Key);
							f.SetValue(pair.Value, value != null && copies.TryGetValue(value, out object inCopy) ? inCopy : value);
						}
					}
				}
			}
			return copy as T;
		}

		// The object goes at the end of the frame.
		public static void Destroy(Object obj) {
			Scene.doomed.Add((GameObject)obj);
		}

		public static T FindObjectOfType<T>() where T : Object {
			return Scene.Live<T>().FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			return Scene.Live<T>().ToArray();
		}
	}

	public class GameObject : Object {
		public Transform transform;
		internal bool active = true;
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Scene.objects.Add(this);
		}

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			active = value;
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new() {
			return (T)Add(new T());
		}

		Component Add(Component c) {
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		internal GameObject Copy(Transform parent, Dictionary<object, object> copies) {
			GameObject copy = new GameObject(name);
			copy.active = active;
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copies[this] = copy;
			copies[transform] = copy.transform;
			foreach(Component c in components) {
				if(!(c is Transform)) {
					copies[c] = copy.Add((Component)Activator.CreateInstance(c.GetType()));
				}
			}
			foreach(Transform child in transform.children) {
				child.gameObject.Copy(copy.transform, copies);
			}
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		// Looks at this object first, then its children.
		public T GetComponentInChildren<T>() {
			T found = GetComponent<T>();
			foreach(Transform child in transform.children) {
				if(found == null) {
					found = child.GetComponentInChildren<T>();
				}
			}
			return found;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		// Runs the named method to its first yield now, then one step a frame while its object lives.
		public void StartCoroutine(string methodName) {
			IEnumerator routine = (IEnumerator)Send(methodName);
			if(routine.MoveNext()) {
				Scene.routines.Add((this, routine));
			}
		}

		internal object Send(string message, params object[] args) {
			MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return method == null ? null : method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}

	public class Transform : Component {
		public Vector3 localPosition;
		internal Quaternion localRotation = N.Quaternion.Identity;
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		// Setting it keeps the local position and rotation.
		public Transform parent {
			get { return parentTransform; }
			set {
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : (Quaternion)N.Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : (Quaternion)N.Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 forward {
			get { return rotation * new Vector3(0, 0, 1); }
			set { rotation = Quaternion.LookRotation(value); }
		}

		// Euler angles about the object's own axes.
		public void Rotate(Vector3 eulers) {
			localRotation = localRotation * Quaternion.Euler(eulers);
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}

		public void LookAt(Vector3 worldPosition) {
			forward = worldPosition - position;
		}
	}

	public class Camera : Behaviour {
	}

	public class Light : Behaviour {
		public float intensity = 1;
	}

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
		// The stand-in's one shape: a sphere round the object's position.
		public float radius = 0.5f;
	}

	public class SphereCollider : Collider {
	}

	public class CharacterController : Collider {
		public bool isGrounded { get; private set; }

		// The floor is flat at y = 0; a disabled controller does not move.
		public void Move(Vector3 motion) {
			if(enabled) {
				Vector3 moved = transform.position + motion;
				isGrounded = moved.y <= 0;
				if(isGrounded) {
					moved.y = 0;
				}
				transform.position = moved;
			}
		}
	}

	public class HideInInspector : Attribute {
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
	}

	public static class Input {
		internal static HashSet<string> pressed = new HashSet<string>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();

		public static bool GetButtonDown(string buttonName) {
			return pressed.Contains(buttonName);
		}

		public static float GetAxis(string axisName) {
			axes.TryGetValue(axisName, out float value);
			return value;
		}

		// For the host: the button is down during the next frame.
		public static void Press(string buttonName) {
			pressed.Add(buttonName);
		}

		// For the host: the axis holds the value until it is set again.
		public static void SetAxis(string axisName, float value) {
			axes[axisName] = value;
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
	}
}
