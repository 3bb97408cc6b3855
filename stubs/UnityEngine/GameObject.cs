// Stand-in for the Unity engine (UnityEngine), written for this project: game objects and transforms.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	/// <summary>
	/// Each game object registers with Engine on construction; name and tag lookups scan Engine's
	/// objects and skip inactive or destroyed ones.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		readonly Transform _transform;

		public GameObject(string name)
		{
			this.name = name;
			tag = "Untagged";
			_transform = new Transform();
			_transform.go = this;
			_transform.awoken = true;
			components.Add(_transform);
			Engine.Register(this);
		}

		public string tag { get; set; }

		public Transform transform { get { return _transform; } }

		internal bool activeInHierarchy
		{
			get { return activeSelfFlag && !destroyed; }
		}

		public T AddComponent<T>() where T : Component { return (T)Engine.AddComponent(this, typeof(T)); }
		public Component AddComponent(System.Type componentType) { return Engine.AddComponent(this, componentType); }

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (!c.destroyed && c is T) return (T)(object)c;
			return default(T);
		}

		public void SetActive(bool value) { Engine.SetActive(this, value); }

		// The first active object of that name.
		public static GameObject Find(string name)
		{
			foreach (GameObject g in Engine.Objects())
				if (g.activeInHierarchy && g.name == name) return g;
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>
		/// Any tag is accepted here, and one no object carries gives an empty array; Unity throws
		/// for a tag that is not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject g in Engine.Objects())
				if (g.activeInHierarchy && g.tag == tag) found.Add(g);
			return found.ToArray();
		}
	}

	public class Transform : Component
	{
		internal Vector3 eulerAngles;

		public Vector3 position { get; set; }

		// A direct child of that name: none here, as no scene or prefab gives an object children.
		public Transform Find(string name) { return null; }

		public void Rotate(Vector3 eulerAngles)
		{
			this.eulerAngles = new Vector3(this.eulerAngles.x + eulerAngles.x, this.eulerAngles.y + eulerAngles.y, this.eulerAngles.z + eulerAngles.z);
		}
	}
}
