// Stand-in for the Unity engine: objects, components, transforms and the frame loop the host runs.
// No renderer, no sound output, no physics beyond trigger overlaps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal virtual bool Het => false;

		// A destroyed object compares equal to null.
		public static bool operator == (Object a, Object b)
		{
			bool na = a is null || a.Het, nb = b is null || b.Het;
			return na || nb ? na && nb : ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) => !(a == b);

		public static Object Instantiate (Object goc, Vector3 viTri, Quaternion q)
		{
			// Only a GameObject can be cloned here. Unity also accepts a component and clones its
			// whole object.
			GameObject g = ((GameObject)goc).Sao (null);
			g.transform.position = viTri;
			Engine.BatHet (g);
			return g;
		}
		/// <summary>
		/// Destroying a component here fails the cast instead of removing just that component, as
		/// Unity does.
		/// </summary>
		public static void Destroy (Object o, float t = 0) => Engine.huy.Add (((GameObject)o, Time.time + t));
		public static void DontDestroyOnLoad (Object o) => ((GameObject)o).giu = true;
		public static T[] FindObjectsOfType<T> () => Engine.objs.SelectMany (g => g.comps).OfType<T> ().ToArray ();
	}

	public class GameObject : Object
	{
		/// <summary>
		/// A new object's tag is empty here, where Unity gives "Untagged". CompareTag never checks
		/// that the tag is defined.
		/// </summary>
		public string tag = "";
		public Transform transform;
		internal List<Component> comps = new List<Component> ();
		internal bool daHuy, giu, asset;
		internal override bool Het => daHuy;

		public GameObject (string ten)
		{
			name = ten;
			transform = new Transform { gameObject = this };
			Engine.objs.Add (this);
		}
		public bool CompareTag (string t) => tag == t;
		public T GetComponent<T> () => comps.OfType<T> ().FirstOrDefault ();
		public T AddComponent<T> () where T : Component, new ()
		{
			// Unlike Unity, the transform is not one of the components, so GetComponent<Transform>
			// gives null here.
			T c = new T { gameObject = this };
			comps.Add (c);
			if (!asset)
				Engine.Bat (c);
			return c;
		}
		// Copies the object with its children and each component's field values.
		internal GameObject Sao (Transform cha)
		{
			GameObject g = new GameObject (name) { tag = tag };
			g.transform.position = transform.position;
			g.transform.parent = cha;
			foreach (Component c in comps) {
				Component k = c.Sao ();
				k.gameObject = g;
				g.comps.Add (k);
			}
			foreach (Transform t in transform)
				t.gameObject.Sao (g.transform);
			return g;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		internal override bool Het => gameObject.Het;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
		internal Component Sao () => (Component)MemberwiseClone ();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool daBatDau;
		public void StartCoroutine (IEnumerator e) => Engine.Buoc (new Engine.Co { m = this, e = e });
		public void Invoke (string ten, float t) => StartCoroutine (Hen (ten, t));
		IEnumerator Hen (string ten, float t)
		{
			yield return new WaitForSeconds (t);
			Engine.Goi (this, ten);
		}
		public static void print (object o) => Console.WriteLine (o);
	}

	// World positions are kept for every transform; a parent carries its children along.
	public class Transform : Component
	{
		Vector3 viTri;
		Transform cha;
		List<Transform> con = new List<Transform> ();

		public Vector3 position {
			get => viTri;
			set {
				Vector3 d = value - viTri;
				viTri = value;
				foreach (Transform t in con)
					t.position += d;
			}
		}
		public Transform parent {
			get => cha;
			set {
				cha?.con.Remove (this);
				cha = value;
				value?.con.Add (this);
			}
		}
		public int childCount => con.Count;
		public Transform GetChild (int i) => con [i];
		public IEnumerator<Transform> GetEnumerator () => con.ToList ().GetEnumerator ();
		// Turns the children about this transform, about z.
		public void Rotate (float x, float y, float z)
		{
			foreach (Transform t in con)
				t.Quay (viTri, z * Math.PI / 180);
		}
		void Quay (Vector3 tam, double r)
		{
			Vector3 d = viTri - tam;
			viTri = tam + new Vector3 ((float)(d.x * Math.Cos (r) - d.y * Math.Sin (r)), (float)(d.x * Math.Sin (r) + d.y * Math.Cos (r)), d.z);
			foreach (Transform t in con)
				t.Quay (tam, r);
		}
	}

	// The host's side: scenes by build index, frames, assets.
	public static class Engine
	{
		public static Dictionary<int, Action> scenes = new Dictionary<int, Action> ();
		internal static List<GameObject> objs = new List<GameObject> ();
		internal static List<(GameObject g, float t)> huy = new List<(GameObject, float)> ();
		internal class Co { public MonoBehaviour m; public IEnumerator e; public float t; }
		static List<Co> chay = new List<Co> ();
		static List<MonoBehaviour> cho;
		static HashSet<(Collider2D, Collider2D)> cham = new HashSet<(Collider2D, Collider2D)> ();

		// A prefab: kept across scene loads, sent no messages, not found.
		public static GameObject Asset (GameObject g)
		{
			g.asset = true;
			objs.Remove (g);
			return g;
		}

		public static void Reset ()
		{
			objs.Clear ();
			huy.Clear ();
			chay.Clear ();
			cham.Clear ();
			scenes.Clear ();
			PlayerPrefs.kho.Clear ();
			SceneManager.sceneLoaded = null;
			SceneManager.cho = -1;
			Time.time = 0;
		}

		public static void Frame (float dt = 1 / 64f)
		{
			Time.deltaTime = dt;
			Time.time += dt;
			foreach (MonoBehaviour m in Object.FindObjectsOfType<MonoBehaviour> ()) {
				if (!m.enabled)
					continue;
				if (!m.daBatDau) {
					m.daBatDau = true;
					Goi (m, "Start");
				}
				if (m.enabled)
					Goi (m, "Update");
			}
			foreach (Co c in chay.ToList ())
				if (c.t <= Time.time)
					Buoc (c);
			ChamNhau ();
			Input.touches = new Touch [0];
			if (SceneManager.cho >= 0)
				TaiCanh ();
			foreach (var h in huy.ToList ())
				if (h.t <= Time.time) {
					huy.Remove (h);
					HuyNgay (h.g);
				}
		}

		// Runs a coroutine to its next yield.
		internal static void Buoc (Co c)
		{
			chay.Remove (c);
			try {
				if (c.m.Het || !c.e.MoveNext ())
					return;
			} catch (Exception x) {
				Console.WriteLine (x);
				return;
			}
			c.t = Time.time + (c.e.Current is WaitForSeconds w ? w.s : 0);
			chay.Add (c);
		}

		internal static void Goi (MonoBehaviour m, string ten, params object[] a)
		{
			try {
				m.GetType ().GetMethod (ten, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (m, a);
			} catch (TargetInvocationException x) {
				Console.WriteLine (x.InnerException);
			}
		}

		internal static void Bat (Component c)
		{
			if (c is MonoBehaviour m) {
				if (cho != null) {
					cho.Add (m);
				} else {
					Goi (m, "Awake");
					if (m.enabled)
						Goi (m, "OnEnable");
				}
			}
		}

		internal static void BatHet (GameObject g)
		{
			foreach (Component c in g.comps)
				Bat (c);
			foreach (Transform t in g.transform)
				BatHet (t.gameObject);
		}

		static void ChamNhau ()
		{
			Collider2D[] cs = Object.FindObjectsOfType<Collider2D> ();
			var moi = new HashSet<(Collider2D, Collider2D)> ();
			foreach (Collider2D a in cs)
				foreach (Collider2D b in cs) {
					Vector3 d = a.transform.position - b.transform.position;
					// Unlike Unity, no Rigidbody2D is needed. Any overlap of two unit squares, one
					// of them a trigger, counts as a touch.
					if (a.isTrigger && a != b && Math.Abs (d.x) < 1 && Math.Abs (d.y) < 1 && moi.Add ((a, b)) && !cham.Contains ((a, b))) {
						Gui (a.gameObject, b);
						Gui (b.gameObject, a);
					}
				}
			cham = moi;
		}

		static void Gui (GameObject g, Collider2D k)
		{
			foreach (MonoBehaviour m in g.comps.OfType<MonoBehaviour> ().ToList ())
				Goi (m, "OnTriggerEnter2D", k);
		}

		static void TaiCanh ()
		{
			int i = SceneManager.cho;
			SceneManager.cho = -1;
			foreach (GameObject g in objs.ToList ())
				if (!Goc (g).giu)
					HuyNgay (g);
			SceneManager.canh = i;
			cho = new List<MonoBehaviour> ();
			scenes [i] ();
			List<MonoBehaviour> moi = cho;
			cho = null;
			foreach (MonoBehaviour m in moi)
				Bat (m);
			try {
				SceneManager.sceneLoaded?.Invoke (SceneManager.GetActiveScene (), LoadSceneMode.Single);
			} catch (Exception x) {
				Console.WriteLine (x);
			}
		}

		static GameObject Goc (GameObject g) => g.transform.parent is null ? g : Goc (g.transform.parent.gameObject);

		static void HuyNgay (GameObject g)
		{
			if (g.daHuy)
				return;
			foreach (Transform t in g.transform)
				HuyNgay (t.gameObject);
			// Only OnDisable is sent. Unity also sends OnDestroy when it destroys an object.
			foreach (MonoBehaviour m in g.comps.OfType<MonoBehaviour> ())
				if (m.enabled)
					Goi (m, "OnDisable");
			g.daHuy = true;
			g.transform.parent = null;
			objs.Remove (g);
		}
	}
}
