// Engine stand-in (not Unity): the object model - Object, GameObject, Component, Behaviour, MonoBehaviour, Transform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		int id = ++nextId;
		internal bool destroyed;
		internal string objName = string.Empty;

		public string name
		{
			get
			{
				Component c = this as Component;
				return c != null && !ReferenceEquals(c.go, null) ? c.go.objName : objName;
			}
			set
			{
				Component c = this as Component;
				if (c != null && !ReferenceEquals(c.go, null))
				{
					c.go.objName = value;
				}
				else
				{
					objName = value;
				}
			}
		}

		static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;

		// A destroyed object equals null and is false, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			if (Dead(a) || Dead(b))
			{
				return Dead(a) && Dead(b);
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);
		public override bool Equals(object other) => other == null ? destroyed : other is Object && this == (Object)other;
		public override int GetHashCode() => id;
		public override string ToString() => name + " (" + GetType().FullName + ")";

		internal virtual Object Copy()
		{
			Object o = (Object)MemberwiseClone();
			o.id = ++nextId;
			return o;
		}

		public static void Destroy(Object obj)
		{
			Runtime.Destroy(obj, 0f);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			Runtime.Keep(target);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Runtime.Instantiate(original, null, position, rotation);
		}

		public static Object FindObjectOfType(Type type) => Runtime.Live(type).FirstOrDefault();

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Runtime.Live(typeof(T)).Cast<T>().ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset, pending, kept, active = true;

		public string tag { get; set; } = "Untagged";

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool withTransform)
		{
			objName = name;
			Runtime.Register(this);
			if (withTransform)
			{
				Transform t = new Transform();
				t.go = this;
				components.Add(t);
			}
		}

		public Transform transform => (Transform)components[0];
		public bool activeSelf => active;

		public bool activeInHierarchy
		{
			get
			{
				Transform p = transform.parentT;
				return active && !destroyed && (ReferenceEquals(p, null) || p.go.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			if (active == value)
			{
				return;
			}
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy)
			{
				Runtime.ActiveChanged(this, !was);
			}
		}

		public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c));
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type) => Runtime.AddComponent(this, type);
		static IEnumerable<GameObject> Active() => Runtime.objects.ToArray().Where(g => !g.isAsset && g.activeInHierarchy);
		/// <summary>
		/// Any tag string is accepted here and a tag with no active match gives null; Unity throws
		/// for a tag that is not defined in its tag list, and it also throws when such a tag is
		/// set, while here the tag is simply stored.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => Active().FirstOrDefault(g => g.tag == tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Active().Where(g => g.tag == tag).ToArray();
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject => go;
		public Transform transform => ReferenceEquals(go, null) ? null : go.transform;

		public string tag
		{
			get { return go.tag; }
			set { go.tag = value; }
		}

		public T GetComponent<T>() => ReferenceEquals(go, null) ? default(T) : go.GetComponent<T>();

		// Fixes engine-held state of a copy made by Instantiate; remap maps references into the clone.
		internal virtual void Cloned(Func<object, object> remap)
		{
		}
	}

	public class Behaviour : Component
	{
		internal bool on = true;

		public bool enabled
		{
			get { return on; }
			set
			{
				if (on != value)
				{
					on = value;
					Runtime.EnabledChanged(this);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnabled;
		internal int guiDepth;

		public MonoBehaviour()
		{
			// Created with new, not by AddComponent: no GameObject, but coroutines and Invoke still run.
			if (!Runtime.adding)
			{
				Runtime.loose.Add(this);
			}
		}

		public Coroutine StartCoroutine(IEnumerator routine) => Runtime.StartCoroutine(this, routine);

		public void StopAllCoroutines()
		{
			Runtime.StopCoroutines(this, null);
		}

		public void Invoke(string methodName, float time)
		{
			Runtime.Invoke(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Runtime.Invoke(this, methodName, time, repeatRate);
		}
	}

	public class Transform : Component
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent
		{
			get { return parentT; }
			set { SetParent(value, true); }
		}

		public Transform root => ReferenceEquals(parentT, null) ? this : parentT.root;

		public Vector3 position
		{
			get { return ReferenceEquals(parentT, null) ? localPosition : parentT.TransformPoint(localPosition); }
			set { localPosition = ReferenceEquals(parentT, null) ? value : parentT.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return ReferenceEquals(parentT, null) ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = ReferenceEquals(parentT, null) ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale => ReferenceEquals(parentT, null) ? localScale : Vector3.Scale(parentT.lossyScale, localScale);
		public Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(lossyScale, point);

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (point - position);
			Vector3 s = lossyScale;
			return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}

		public void SetParent(Transform p)
		{
			SetParent(p, true);
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			bool was = go.activeInHierarchy;
			if (!ReferenceEquals(parentT, null))
			{
				Runtime.Drop(parentT.children, this);
			}
			parentT = p;
			if (!ReferenceEquals(p, null))
			{
				p.children.Add(this);
			}
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = ReferenceEquals(p, null) ? Vector3.one : p.lossyScale;
				localScale = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
			}
			if (was != go.activeInHierarchy)
			{
				Runtime.ActiveChanged(go, !was);
			}
		}
	}

	/// <summary>
	/// Empty in this stub, unlike Unity's RectTransform, so there are no anchors, pivot or size.
	/// AddComponent of it only swaps it in for the plain Transform, keeping the local position,
	/// rotation, scale, parent and children.
	/// </summary>
	public class RectTransform : Transform
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	// AddComponent adds the named components first when they are missing, as Unity does.
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type[] types;

		public RequireComponent(Type type, Type type2 = null, Type type3 = null)
		{
			types = new[] { type, type2, type3 };
		}
	}
}
