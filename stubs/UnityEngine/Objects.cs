// Stand-in for the Unity engine's scene objects (UnityEngine): a plain replacement with only the members
// this game's scripts call, so they build and run outside the engine. There are no physics or rendering,
// and no frames but the host's: the host (example/, tests/) builds the objects and sends Awake, Update,
// the coroutines' steps and touches itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		bool destroyed;

		public static implicit operator bool(Object o)
		{
			return (object)o != null && !o.destroyed;
		}

		public static void Destroy(Object o)
		{
			o.destroyed = true;
		}

		/// <summary>
		/// There are no scene loads here, so every object already outlives them.
		/// </summary>
		public static void DontDestroyOnLoad(Object o)
		{
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public class GameObject : Object
	{
		static readonly List<GameObject> all = new List<GameObject>();
		readonly List<Component> components = new List<Component>();

		public string tag = "Untagged";
		public bool activeSelf = true;
		public readonly Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			all.Add(this);
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public Collider collider
		{
			get { return GetComponent<Collider>(); }
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component component in components)
			{
				if (component is T)
					return (T)component;
			}
			return null;
		}

		/// <summary>
		/// Activating an inactive object sends OnEnable to its components.
		/// </summary>
		public void SetActive(bool value)
		{
			bool enabling = value && !activeSelf;
			activeSelf = value;
			if (enabling)
				SendMessage("OnEnable", null, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>
		/// Finds the newest live, active object of that name, or null.
		/// </summary>
		public static GameObject Find(string name)
		{
			return all.FindLast(o => o && o.activeSelf && o.name == name);
		}

		public static GameObject FindWithTag(string tag)
		{
			return all.FindLast(o => o && o.activeSelf && o.tag == tag);
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		/// <summary>
		/// Calls the named method, of any visibility, taking the value or no argument, on each
		/// component that has it.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component component in components.ToArray())
			{
				MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (method == null)
					continue;
				object[] args = method.GetParameters().Length == 1 ? new object[] { value } : null;
				method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
				received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name + "!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public Collider2D collider2D
		{
			get { return GetComponent<Collider2D>(); }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public void SendMessage(string methodName)
		{
			gameObject.SendMessage(methodName);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		static readonly List<KeyValuePair<MonoBehaviour, IEnumerator>> running = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();

		/// <summary>
		/// The routine runs to its first yield at once; each later frame of the host runs one more step.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext())
				running.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(this, routine));
		}

		public void StopAllCoroutines()
		{
			running.RemoveAll(r => r.Key == this);
		}

		/// <summary>
		/// The host calls this once a frame, after Update: each routine running then takes one step.
		/// </summary>
		public static void StepCoroutines()
		{
			foreach (KeyValuePair<MonoBehaviour, IEnumerator> r in running.ToArray())
			{
				if (running.Contains(r) && !r.Value.MoveNext())
					running.Remove(r);
			}
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 eulerAngles;

		/// <summary>
		/// Objects have no parents here, so the world position is the local one.
		/// </summary>
		public Vector3 position
		{
			get { return localPosition; }
			set { localPosition = value; }
		}

		public void Rotate(Vector3 axis, float angle)
		{
			eulerAngles = new Vector3(eulerAngles.x + axis.x * angle, eulerAngles.y + axis.y * angle, eulerAngles.z + axis.z * angle);
		}
	}

	public class Shader : Object
	{
	}

	public class Material : Object
	{
		public Shader shader;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class Collider : Behaviour
	{
	}

	public class Collider2D : Behaviour
	{
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip)
		{
			Debug.Log("AudioSource.PlayOneShot(" + (clip ? clip.name : "null") + ")");
		}
	}

	public class Sprite : Object
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class Camera : Behaviour
	{
		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
		}
	}

	public class TextAsset : Object
	{
		public readonly string text;

		public TextAsset(string text)
		{
			this.text = text;
		}

		public byte[] bytes
		{
			get { return System.Text.Encoding.UTF8.GetBytes(text); }
		}
	}

	public class ExecuteInEditMode : Attribute
	{
	}

	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type)
		{
		}
	}
}
