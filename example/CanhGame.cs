// The host's part, which Unity plays in the real game: the scenes' objects and prefabs, the frames,
// and typed words as touches. No game logic lives here.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class CanhGame
{
	/// <summary>
	/// The order of kinds is used both ways. Index i gives the piece letter (lower-case first
	/// letter), the enemy letter (upper-case) and the boss digit '1'+i. In maps a boss back to its
	/// digit through Array.IndexOf, so "Xanh" is x, X and 2.
	/// </summary>
	static readonly string[] loai = { "Do", "Xanh", "Vang" };
	// Prefabs by the letter the board shows: piece d, enemy D, locked boss 1 (Do, Xanh, Vang).
	public static Dictionary<char, GameObject> mau = new Dictionary<char, GameObject> ();
	/// <summary>
	/// Prefabs cloned by the "boss" and "shot" commands.
	/// </summary>
	static GameObject phaAll, phaDon;

	// Makes the prefabs and registers scene 1 (the game) and scene 2 (game over).
	public static void DungCanh ()
	{
		for (int i = 0; i < 3; i++) {
			mau [char.ToLower (loai [i] [0])] = Manh (loai [i], loai [i], KeThuType.Khong, KhoaType.Khong);
			mau [loai [i] [0]] = Manh (loai [i] + "KeThu", loai [i], KeThuType.CoKeThu, KhoaType.Khong);
			mau [(char)('1' + i)] = Manh (loai [i] + "Boss", loai [i], KeThuType.CoKeThu, KhoaType.LaKhoa);
		}
		GameObject noPlayer = No ("noPlayer"), noMonter = No ("noMonter");
		// Asset has to come before the AddComponent calls. AddComponent sends Awake and OnEnable
		// only to objects not yet marked as assets, so a prefab's components stay unstarted until
		// a clone is made.
		phaAll = Engine.Asset (new GameObject ("PhaAllBoss"));
		phaAll.AddComponent<Animator> ();
		phaAll.AddComponent<PhaAllBoss> ();
		phaDon = Engine.Asset (new GameObject ("PhaBossDon"));
		// Only this trigger collider makes the engine send OnTriggerEnter2D. The enemy colliders
		// added in Manh are not triggers.
		phaDon.AddComponent<Collider2D> ().isTrigger = true;
		phaDon.AddComponent<PhaBossDon> ();
		// The engine runs this builder while it holds back Awake calls until the whole scene is
		// built. This is why fields such as noPlayer can be set after AddComponent and still be in
		// place when Awake runs.
		Engine.scenes [1] = () => {
			GameObject ql = new GameObject ("QuanTriGame");
			QuanTriGame qt = ql.AddComponent<QuanTriGame> ();
			qt.noPlayer = noPlayer;
			qt.noMonter = noMonter;
			SoDoQuanLy sd = ql.AddComponent<SoDoQuanLy> ();
			// manhGhep holds the three pieces in Do, Xanh, Vang order. keThu holds the three
			// enemies and then the three locked bosses.
			sd.manhGhep = "dxv".Select (k => mau [k]).ToArray ();
			sd.keThu = "DXV123".Select (k => mau [k]).ToArray ();
			ManagerUI ui = ql.AddComponent<ManagerUI> ();
			ui.txtDiem = Chu (ql, "Diem");
			ui.txtKeThu = Chu (ql, "KeThu");
			GameObject cam = new GameObject ("Main Camera");
			cam.AddComponent<Camera> ();
			cam.AddComponent<loadCamera> ();
			cam.AddComponent<CameraLac> ();
			GameObject am = new GameObject ("AmThanh");
			am.AddComponent<AudioSource> ();
			SoundGameCr s = am.AddComponent<SoundGameCr> ();
			// Six clips named "0" to "5", so printed and tested sound names are the effect
			// indexes.
			s.hieuUng = Enumerable.Range (0, 6).Select (i => new AudioClip { name = i.ToString () }).ToArray ();
			s.amPlayer = new AudioClip { name = "di" };
			Nhac ();
		};
		// Scene 2 holds only the music object.
		Engine.scenes [2] = Nhac;
	}

	static GameObject Manh (string ten, string type, KeThuType keThu, KhoaType khoa)
	{
		GameObject g = Engine.Asset (new GameObject (ten));
		ChiTiet ct = g.AddComponent<ChiTiet> ();
		ct.TypeID = type;
		ct.typeKeThu = keThu;
		ct.typeKhoa = khoa;
		if (keThu == KeThuType.CoKeThu)
			g.AddComponent<Collider2D> ();
		if (khoa == KhoaType.LaKhoa)
			g.tag = "Boss";
		return g;
	}

	static GameObject No (string ten)
	{
		GameObject g = Engine.Asset (new GameObject (ten));
		g.AddComponent<ParticleSystem> ();
		g.AddComponent<Renderer> ();
		g.AddComponent<SetLayerHat> ().sortingLayerName = "HieuUng";
		return g;
	}

	static Text Chu (GameObject cha, string ten)
	{
		GameObject g = new GameObject (ten);
		g.transform.parent = cha.transform;
		return g.AddComponent<Text> ();
	}

	static void Nhac ()
	{
		GameObject g = new GameObject ("Nhac");
		g.AddComponent<AudioSource> ();
		g.AddComponent<Image> ();
		MusicBGCr m = g.AddComponent<MusicBGCr> ();
		m.imgNutNhac = new[] { new Sprite { name = "bat" }, new Sprite { name = "tat" } };
		m.btnAmThanh = g.AddComponent<Button> ();
	}

	// Runs one command and a frame; false for an unknown word.
	public static bool Lenh (string dong)
	{
		// Extra spaces are dropped. An empty line leaves w empty, so the switch gets null and
		// takes the default.
		string[] w = dong.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		// This is null when no music object exists. "mute" or "play" then throws, and Main reports
		// that like an unknown word.
		MusicBGCr nhac = Object.FindObjectsOfType<MusicBGCr> ().FirstOrDefault ();
		switch (w.FirstOrDefault ()) {
		case "left": Vuot (-50, 0); break;
		case "right": Vuot (50, 0); break;
		case "down": Vuot (0, -50); break;
		case "tap": Vuot (0, 0); break;
		case "wait":
			// "wait 1" steps t down by 1/64 and runs 64 frames, plus the frame every command ends
			// with. "wait 0" runs only that final frame. A missing or bad number throws.
			for (float t = float.Parse (w [1]); t > 0; t -= 1 / 64f)
				Engine.Frame ();
			break;
		case "mute": nhac.MusicChange (); break;
		case "play": nhac.ChonLevel (); break;
		case "boss": Object.Instantiate (phaAll, new Vector3 (0, 0), Quaternion.identity); break;
		case "shot": Object.Instantiate (phaDon, new Vector3 (int.Parse (w [1]), int.Parse (w [2])), Quaternion.identity); break;
		default: return false;
		}
		// This frame is the one that sees the Ended touch Vuot left set.
		Engine.Frame ();
		return true;
	}

	// A swipe over two frames: Began, then Ended that far away.
	static void Vuot (float dx, float dy)
	{
		// Every swipe starts at the same point, and only the offset between the two touches
		// differs.
		Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = new Vector2 (100, 100) } };
		Engine.Frame ();
		Input.touches = new[] { new Touch { phase = TouchPhase.Ended, position = new Vector2 (100 + dx, 100 + dy) } };
	}

	/// <summary>
	/// Prints the 8x16 board with the top row first, then one status line. Pieces outside the board
	/// are skipped.
	/// </summary>
	static void In ()
	{
		char[][] o = Enumerable.Range (0, 16).Select (_ => "........".ToCharArray ()).ToArray ();
		foreach (ChiTiet c in Object.FindObjectsOfType<ChiTiet> ()) {
			int x = Mathf.RoundToInt (c.transform.position.x), y = Mathf.RoundToInt (c.transform.position.y);
			if (x >= 0 && x < 8 && y >= 0 && y < 16)
				o [y] [x] = c.typeKhoa == KhoaType.LaKhoa ? (char)('1' + Array.IndexOf (loai, c.TypeID))
					: c.typeKeThu == KeThuType.CoKeThu ? c.TypeID [0] : char.ToLower (c.TypeID [0]);
		}
		for (int y = 15; y >= 0; y--)
			Console.WriteLine (new string (o [y]));
		// In scene 2 there is no manager, so the score shows "-" and the effects list is empty.
		QuanTriGame qt = QuanTriGame.instance;
		AudioSource[] nguon = Object.FindObjectsOfType<AudioSource> ();
		Console.WriteLine ($"scene {SceneManager.GetActiveScene ().buildIndex} | diem {qt?.mnUI.txtDiem.text ?? "-"} | ke thu {SoDoQuanLy.slAllKeThu}"
			+ $" | nhac {(Object.FindObjectsOfType<MusicBGCr> () [0].GetComponent<AudioSource> ().mute ? "tat" : "bat")}"
			+ $" | luu PhaKeyKhoa {PlayerPrefs.GetInt ("PhaKeyKhoa")} diem {PlayerPrefs.GetInt ("Diem")}"
			+ $" | hieu ung {string.Join (",", qt?.slHieuUng ?? new int [0])} | am thanh {string.Join (" ", nguon.SelectMany (a => a.played).Select (c => c.name))}");
		// The clips are cleared after printing, so each status line lists only the sounds since
		// the last one.
		foreach (AudioSource a in nguon)
			a.played.Clear ();
	}

	static void Main ()
	{
		DungCanh ();
		// The load only takes effect at the end of the next frame.
		SceneManager.LoadScene (1);
		Engine.Frame ();
		In ();
		for (string l; (l = Console.ReadLine ()) != null; ) {
			bool ok;
			// Any exception from a command counts as a failed command: the help line is printed
			// and the board is shown again.
			try {
				ok = Lenh (l);
			} catch (Exception) {
				ok = false;
			}
			if (!ok)
				Console.WriteLine ("commands: left, right, down, tap, wait S, mute, play, boss, shot X Y");
			In ();
		}
	}
}
