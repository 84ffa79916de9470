/*
 * Persistent manager kept as a single instance across scenes. Awake reads the chosen level and its
 * starting enemy count. Each later scene load either tears the manager down after a game over, or
 * builds the next level through SoDoQuanLy, advances the level and stores any unlock in
 * PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class QuanTriGame : MonoBehaviour
{
	private SoDoQuanLy boardScript;
	[HideInInspector]
	public ManagerUI mnUI;
	public static bool gameOver;

	public GameObject noPlayer;
	public GameObject noMonter;
	[HideInInspector]
	public int[] slHieuUng = new int[8];

	int level;
	int tangKeThu;
	public static QuanTriGame instance = null;

	void Awake ()
	{
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy (this.gameObject);
		}

		DontDestroyOnLoad (gameObject);
		boardScript = GetComponent<SoDoQuanLy> ();
		mnUI = GetComponent<ManagerUI> ();
		level = ChonLvCr.levelOfGame;
		XacDinhTangLv ();
	}

	void OnEnable ()
	{
		// A copy that destroyed itself in Awake still gets OnEnable; only the kept manager listens.
		if (instance == this) {
			SceneManager.sceneLoaded += TaiNapCanh;
		}
	}

	void OnDisable ()
	{
		SceneManager.sceneLoaded -= TaiNapCanh;
	}

	void TaiNapCanh (Scene scene, LoadSceneMode mode)
	{
		// After a game over the manager destroys itself so the next session starts with a fresh
		// one.
		if (gameOver) {
			gameOver = false;
			instance = null;
			Destroy (gameObject);
		} else {
			// Odd levels up to 20 add one enemy. Above 20 the count is fixed at 12 and level / 5
			// picks the layout, e.g. level 23 builds layout 4.
			if (level <= 20) {
				if (level % 2 == 1) {
					tangKeThu++;
				}
				InitGame ();
			} else if (level > 20) {
				tangKeThu = 12;
				InitGameBig ();
			}
			if (level <= 40) {
				level++;
			}
		}
		// Runs after the increment, so finishing the build of level 5 sets PhaKeyKhoa to 1.
		ThietLapKhoa ();
	}

	void Start ()
	{
		mnUI.KhoiTaoText ();
	}

	public void TaoPlayer ()
	{
		boardScript.taoPlayerChild ();
	}

	public void ThayTheKeDich (string type, int posx, int posy)
	{
		boardScript.ThayTheKeThu (type, posx, posy);
	}

	/// <summary>
	/// Only starting levels 1, 5, 10, 15 and 20 get a preset count; any other leaves tangKeThu at
	/// 0.
	/// </summary>
	void XacDinhTangLv ()
	{
		switch (level) {
		case 1:
			tangKeThu = 4;
			break;
		case 5:
			tangKeThu = 5;
			break;
		case 10:
			tangKeThu = 7;
			break;
		case 15:
			tangKeThu = 10;
			break;
		case 20:
			tangKeThu = 12;
			break;
		default:
			break;
		}
	}

	void ThietLapKhoa ()
	{
		switch (level) {
		case 6:
			PlayerPrefs.SetInt ("PhaKeyKhoa", 1);
			break;
		case 11:
			PlayerPrefs.SetInt ("PhaKeyKhoa", 2);
			break;
		case 16:
			PlayerPrefs.SetInt ("PhaKeyKhoa", 3);
			break;
		case 21:
			PlayerPrefs.SetInt ("PhaKeyKhoa", 4);
			break;
		default:
			break;
		}
	}

	void InitGame ()
	{
		boardScript.SetupLevel (level, tangKeThu);
		boardScript.taoPlayerChild ();
		mnUI.GanGtriText ();
		mnUI.ShowText ();
	}

	void InitGameBig ()
	{
		boardScript.SetupLevel (level / 5, tangKeThu);
		boardScript.taoPlayerChild ();
		mnUI.GanGtriText ();
		mnUI.ShowText ();
	}
}
