/*
 * Drives the game through CanhGame's command words on the stub engine and checks the grid, scores,
 * sounds and scenes. Before every test, MoCanh resets the engine and the game's static fields and
 * seeds Random with 1, so the random level setup comes out the same each run. Lap then replaces
 * the board with one laid out by hand and starts a pair of a chosen piece. Small helpers read one
 * cell, the active pair's position, the effects played, the score text and the music source.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// One class, so the tests run one at a time; each starts scene 1 afresh.
public class GameTests
{
	/// <summary>
	/// xUnit makes a new instance for each fact, so every test starts from this fresh scene 1.
	/// </summary>
	public GameTests () => MoCanh (1);

	static void MoCanh (int level)
	{
		// Static state would otherwise carry over from the previous test: engine lists, saved
		// settings, the manager instance, game-over, music and level flags.
		Engine.Reset ();
		QuanTriGame.instance = null;
		QuanTriGame.gameOver = false;
		MusicBGCr.musicChange = false;
		ChonLvCr.levelOfGame = level;
		Random.InitState (1);
		CanhGame.DungCanh ();
		SceneManager.LoadScene (1);
		// One frame makes the load take effect.
		Engine.Frame ();
	}

	// Lays the board, bottom row first, in the example's letters; the next pair is two of `cap`.
	static void Lap (char cap, params string[] dongs)
	{
		// Destroy only takes effect at the end of a frame, so the old pieces and pair are gone
		// only after the Frame at the end of Lap.
		foreach (Component c in Object.FindObjectsOfType<ChiTiet> ().Concat<Component> (Object.FindObjectsOfType<Player> ()))
			Object.Destroy (c.gameObject);
		SoDoQuanLy.array2ChiTiet = new ChiTiet [8, 16];
		SoDoQuanLy.slAllKeThu = 0;
		for (int y = 0; y < dongs.Length; y++)
			for (int x = 0; x < dongs [y].Length; x++)
				if (dongs [y] [x] != '.') {
					// Each string is row y from the bottom. For example, "V.....x" puts a Vang
					// enemy at (0,0) and a Xanh piece at (6,0).
					ChiTiet c = ((GameObject)Object.Instantiate (CanhGame.mau [dongs [y] [x]], new Vector3 (x, y), Quaternion.identity)).GetComponent<ChiTiet> ();
					c.GanDongCot (x, y);
					SoDoQuanLy.array2ChiTiet [x, y] = c;
					// Enemies are counted here because this placement bypasses the board's own
					// counting.
					SoDoQuanLy.slAllKeThu += KeThuTypeHoTro.ContainsKeThu (c.typeKeThu) ? 1 : 0;
				}
		// With a single prefab, both pieces of the next pair are cap.
		QuanTriGame.instance.GetComponent<SoDoQuanLy> ().manhGhep = new[] { CanhGame.mau [cap] };
		QuanTriGame.instance.TaoPlayer ();
		Engine.Frame ();
	}

	static void Lenh (params string[] ds)
	{
		foreach (string d in ds)
			CanhGame.Lenh (d);
	}

	static ChiTiet O (int x, int y) => SoDoQuanLy.array2ChiTiet [x, y];
	/// <summary>
	/// Exactly one enabled Player must exist, or Single throws.
	/// </summary>
	static Vector3 Cap () => Object.FindObjectsOfType<Player> ().Single (p => p.enabled).transform.position;
	/// <summary>
	/// Nothing clears this list during a test, so it holds every effect since the scene started.
	/// </summary>
	static string[] Choi () => SoundGameCr.amthanhGame.GetComponent<AudioSource> ().played.Select (c => c.name).ToArray ();
	static string Diem () => QuanTriGame.instance.mnUI.txtDiem.text;
	static AudioSource Nhac () => Object.FindObjectsOfType<MusicBGCr> () [0].GetComponent<AudioSource> ();

	[Fact]
	public void CapDiChuyenXoayVaRoi ()
	{
		Lap ('d', "V.....x");
		Lenh ("right", "right", "right", "right", "right");
		// Five swipes right stop with the pivot at column 6 and its partner in column 7, the last
		// column.
		Assert.Equal (6, Cap ().x);
		Lenh ("tap");
		float y = Cap ().y;
		Lenh ("wait 1");
		Assert.Equal (new Vector3 (6, y - 1), Cap ());
		Lenh ("right", "tap");
		Assert.Equal (6, Cap ().x);
		Lenh ("down", "wait 1");
		Assert.Equal (new[] { 1, 1 }, new[] { O (6, 1).Dong, O (7, 1).Dong });
		Assert.Equal (3, Cap ().x);
	}

	[Fact]
	public void BaCungLoaiNoCungKeThuRoiNoTiep ()
	{
		Lap ('d', "V....Dxx", ".....x");
		Lenh ("down", "wait 1.5");
		Assert.All (Enumerable.Range (1, 7), x => Assert.True (O (x, 0) is null && O (x, 1) is null));
		Assert.Equal (1, SoDoQuanLy.slAllKeThu);
		Assert.Equal ("1", Diem ());
		Assert.Contains ("0", Choi ());
		Renderer[] no = Object.FindObjectsOfType<Renderer> ();
		Assert.Equal (6, no.Length);
		Assert.All (no, r => Assert.Equal ("HieuUng", r.sortingLayerName));
	}

	[Fact]
	public void BaKeThuMotLanThuong ()
	{
		Lap ('d', "V....DDD");
		Lenh ("down", "wait 1.2");
		Assert.Equal (1, QuanTriGame.instance.slHieuUng.Sum ());
		// 10 of these points are ManagerUI's diemThuong bonus.
		Assert.Equal ("13", Diem ());
		Lenh ("wait 9.5");
		// The slower fall set by the match ends between 9.5 and 10 seconds later.
		Assert.Equal (2f, loadCamera._chuky);
		Lenh ("wait 0.5");
		Assert.Equal (1f, loadCamera._chuky);
	}

	[Fact]
	public void BossHaiLanMoiHet ()
	{
		Lap ('d', "V....1");
		Lenh ("down", "wait 1.5");
		// The matched boss's second life is an unlocked Do enemy in the same cell. It is counted
		// again, so the total stays at 2.
		Assert.Equal (("Do", KeThuType.CoKeThu, KhoaType.Khong), (O (5, 0).TypeID, O (5, 0).typeKeThu, O (5, 0).typeKhoa));
		Assert.Equal (2, SoDoQuanLy.slAllKeThu);
		Lenh ("down", "wait 1");
		Assert.Null (O (5, 0));
		Assert.Equal (1, SoDoQuanLy.slAllKeThu);
	}

	[Fact]
	public void HetKeThuTaiLaiCapSau ()
	{
		QuanTriGame ql = QuanTriGame.instance;
		Lap ('d', ".....D");
		Lenh ("down", "wait 1.5");
		Assert.Equal (0, SoDoQuanLy.slAllKeThu);
		Lenh ("wait 0.5");
		Assert.Same (ql, Assert.Single (Object.FindObjectsOfType<QuanTriGame> ()));
		Assert.Single (Object.FindObjectsOfType<Player> ());
		// Level 2 places enemies only in rows below Min(2, 8).
		Assert.Equal (5, SoDoQuanLy.slAllKeThu);
		Assert.All (Object.FindObjectsOfType<ChiTiet> ().Where (c => c.typeKeThu == KeThuType.CoKeThu), c => Assert.True (c.Dong < 2));
		MoCanh (27);
		Assert.Equal (12, SoDoQuanLy.slAllKeThu);
		Assert.All (Object.FindObjectsOfType<ChiTiet> ().Where (c => c.typeKeThu == KeThuType.CoKeThu), c => Assert.True (c.Dong < 5));
	}

	[Fact]
	public void ChamDinhThua ()
	{
		// Columns 3 and 4 alternate x and v up to row 12, so no row or column has three of a kind
		// and nothing clears.
		Lap ('d', Enumerable.Range (0, 13).Select (i => i % 2 == 0 ? "...xv" : "...vx").ToArray ());
		Lenh ("down", "wait 1");
		Assert.Equal (0, PlayerPrefs.GetInt ("Diem", -1));
		Assert.Equal (2, SceneManager.GetActiveScene ().buildIndex);
		Assert.Null (QuanTriGame.instance);
		Assert.Empty (Object.FindObjectsOfType<QuanTriGame> ());
	}

	[Fact]
	public void NhacTatVaChoiLai ()
	{
		Lenh ("mute");
		Assert.True (Nhac ().mute);
		Assert.Equal ("tat", Object.FindObjectsOfType<MusicBGCr> () [0].btnAmThanh.image.sprite.name);
		QuanTriGame.gameOver = true;
		SceneManager.LoadScene (2);
		// The single frame of "wait 0" is enough for the scene 2 load to take effect.
		Lenh ("wait 0");
		Assert.True (Nhac ().mute);
		PlayerPrefs.SetInt ("PhaKeyKhoa", 3);
		Lenh ("play");
		Assert.Equal (1, PlayerPrefs.GetInt ("PhaKeyKhoa"));
		Assert.Equal (6, SoDoQuanLy.slAllKeThu);
	}

	[Fact]
	public void PhaAllBossMoKhoaMoiBoss ()
	{
		Lap ('d', "1.2");
		Vector3 goc = Camera.main.transform.position;
		Lenh ("boss");
		bool rung = false;
		// 96 single frames make 1.5 seconds at 1/64 s each.
		for (int i = 0; i < 96; i++) {
			Lenh ("wait 0");
			rung |= !Camera.main.transform.position.Equals (goc);
		}
		Assert.True (rung);
		Assert.Equal (new[] { "Do", "Xanh" }, new[] { O (0, 0).TypeID, O (2, 0).TypeID });
		Assert.Equal (new[] { KhoaType.Khong, KhoaType.Khong }, new[] { O (0, 0).typeKhoa, O (2, 0).typeKhoa });
		Assert.Contains ("3", Choi ());
		Lenh ("wait 2");
		Assert.Equal (goc, Camera.main.transform.position);
		Assert.Empty (Object.FindObjectsOfType<PhaAllBoss> ());
	}

	[Fact]
	public void PhaBossDonHetBossHoacHetGio ()
	{
		Lap ('d', "1");
		Lenh ("shot 0 0");
		Assert.Equal (KhoaType.Khong, O (0, 0).typeKhoa);
		Assert.Contains ("5", Choi ());
		Assert.Empty (Object.FindObjectsOfType<PhaBossDon> ());
		// A shot away from any boss remains at 5.8 seconds and is gone by 6.1.
		Lenh ("shot 5 5", "wait 5.8");
		Assert.Single (Object.FindObjectsOfType<PhaBossDon> ());
		Lenh ("wait 0.3");
		Assert.Empty (Object.FindObjectsOfType<PhaBossDon> ());
	}

	[Fact]
	public void LuatGhepVaSupXuong ()
	{
		Lap ('d', "ddxd...v", ".......v", "...Dd..v");
		CoCheSupXuong s = new CoCheSupXuong ();
		// (0,0) starts a run of only two d's, which is below minMatch of 3.
		Assert.False (s.GetMatchInfo (O (0, 0)).validMatch);
		Assert.Null (s.GetMatchInfo (new[] { O (0, 0), O (3, 0) }));
		// Column 7 holds three v's stacked in rows 0 to 2.
		Assert.Equal (3, s.GetMatchInfo (O (7, 1)).match.Count);
		ChiTiet d = O (4, 2);
		// The d at (4,2) falls two rows. The enemy D at (3,2) stays above the empty cell (3,1).
		s.SupXuong ();
		Assert.Equal (KeThuType.CoKeThu, O (3, 2).typeKeThu);
		Assert.Same (d, O (4, 0));
		Assert.Equal ((0, 0f), (d.Dong, d.transform.position.y));
		Assert.Equal (new[] { d }, s.TimBo3SauXup ());
	}
}
