/*
 * Drives the falling two-piece pair. Update turns one touch into a command: a tap under 11 pixels
 * in both axes rotates, and a longer swipe moves along its larger axis. Each move is applied to
 * the transform and undone when ViTriCoHieuLuc rejects the new cells. Every loadCamera._chuky
 * seconds the pair drops a row. When it cannot drop, it is written into SoDoQuanLy.array2ChiTiet,
 * matches are cleared in a coroutine, a new pair is spawned and this component disables itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour
{
	GameObject player1;
	GameObject player2;
	/// <summary>
	/// A negative x marks that no touch is in progress, so an Ended phase without a matching Began
	/// is ignored.
	/// </summary>
	Vector2 touchOrigin = -Vector2.one;
	float fall;
	/// <summary>
	/// Enemies cleared by this pair; it is never reset, so it keeps counting across cascade rounds.
	/// </summary>
	int slMonter;
	int doc;
	int ngang;
	int khoangcach;
	bool isxoay;
	bool xoayDoc = true;
	// Use this for initialization
	void Start ()
	{
		player1 = transform.GetChild (0).gameObject;
		player2 = transform.GetChild (1).gameObject;
	}
	// Update is called once per frame
	void Update ()
	{
		//reset key value ----------
		ngang = 0;
		doc = 0;
		isxoay = false;

		//Platform independent input ------
		if (Input.touchCount > 0) {
			Touch myTouch = Input.touches [0]; //firt element obtained from a touch
			if (myTouch.phase == TouchPhase.Began) {
				touchOrigin = myTouch.position;
			} else if (myTouch.phase == TouchPhase.Ended && touchOrigin.x >= 0) {
				Vector2 touchEnd = myTouch.position;
				float x = touchEnd.x - touchOrigin.x;
				print (x.ToString ());
				float y = touchEnd.y - touchOrigin.y;
				print (y.ToString ());
				touchOrigin.x = -1;
				if (Mathf.Abs (x) < 11.0f && Mathf.Abs (y) < 11.0f) {
					isxoay = true;
				} else if (Mathf.Abs (x) > Mathf.Abs (y)) {
					ngang = x > 0 ? 1 : -1;
				} else {
					doc = y > 0 ? 1 : -1;
				}
			}
		}
		//phan xu ly key ------------
		if (Time.timeScale != 0) {
			if (isxoay) {
				SoundGameCr.amthanhGame.ATPlayer ();
				Xoay ();

				if (ViTriCoHieuLuc ()) {
					//cap nhat mang 2chieu
					CapNhatChoLuoi ();
				} else if (!ViTriCoHieuLuc () && this.transform.position.x == SoDoQuanLy.cot - 1) {
					transform.position += new Vector3 (-1, 0, 0);
					if (!ViTriCoHieuLuc ()) {
						transform.position += new Vector3 (1, 0, 0);
						Xoay ();
						DaoNguoc ();
					}
				} else {
					// Rotating back and swapping the children again returns the pair to its
					// original orientation, because Xoay alternates +90 and -90.
					Xoay ();
					DaoNguoc ();
				}
			} else {
				if (ngang == -1) {
					SoundGameCr.amthanhGame.ATPlayer ();
					transform.position += new Vector3 (-1, 0, 0);
					if (ViTriCoHieuLuc ()) {
						CapNhatChoLuoi ();
					} else {
						transform.position += new Vector3 (1, 0, 0);
					}
				}
				else if (ngang == 1) {
					SoundGameCr.amthanhGame.ATPlayer ();
					transform.position += new Vector3 (1, 0, 0);
					if (ViTriCoHieuLuc ()) {
						CapNhatChoLuoi ();
					} else {
						transform.position += new Vector3 (-1, 0, 0);
					}
				} else if (doc == -1) {
					SoundGameCr.amthanhGame.ATPlayer ();
					khoangcach = TinhKhoangCach ();
					// A swipe down drops the pair straight onto the highest blocker beneath it in
					// one step.
					// Moved in world space: Translate would move in the turned pair's own space.
					transform.position += new Vector3 (0, -khoangcach, 0);
					CapNhatChoLuoi ();
				}
				// Gravity step. A blocked drop means landing: the cells are committed before
				// matching reads them, the scene reloads after 1 s once no enemies remain, and the
				// next pair is spawned.
				if (Time.time - fall >= loadCamera._chuky) {
					transform.position += new Vector3 (0, -1, 0);
					if (ViTriCoHieuLuc ()) {
						CapNhatChoLuoi ();
					} else {
						transform.position += new Vector3 (0, 1, 0);
						GameOver ();
						//cap nhat nhu ban dau
						CapNhatDongCotType ();
						StartCoroutine (DienBienPhaHuy ());
						if (SoDoQuanLy.slAllKeThu <= 0) {
							StartCoroutine (loadLai ());
							enabled = false;
						}
						QuanTriGame.instance.TaoPlayer ();
						enabled = false;
					}
					fall = Time.time;
				}
			}
		}
	}

	/// <summary>
	/// Toggles xoayDoc. Turning true rotates +90; turning false rotates -90 and swaps the children.
	/// Two calls therefore restore the angle but leave one swap in place.
	/// </summary>
	void Xoay ()
	{
		xoayDoc = !xoayDoc;
		if (xoayDoc) {
			transform.Rotate (0, 0, 90);
		} else {
			transform.Rotate (0, 0, -90);
			DaoNguoc ();
		}
	}

	void DaoNguoc ()
	{
		if (player1 != null && player2 != null) {
			Vector3 temp = player1.transform.position;
			player1.transform.position = player2.transform.position;
			player2.transform.position = temp;
		}
	}

	/// <summary>
	/// Each child's rounded cell must lie in columns 0 to cot - 1 at row 0 or above, and be empty
	/// or hold this pair's own piece. A pair with fewer than two children is rejected.
	/// </summary>
	bool ViTriCoHieuLuc ()
	{
		foreach (Transform child in transform) {
			Vector2 pos = LamTron (child.position);
			if (!LaVungGame (pos)) {
				return false;
			}
			if (SoDoQuanLy.array2ChiTiet [(int)pos.x, (int)pos.y] != null &&
			    SoDoQuanLy.array2ChiTiet [(int)pos.x, (int)pos.y].transform.parent != transform) {
				return false;
			}
		}
		if (transform.childCount < 2) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Returns how far the pair can fall. Each child scans its column downward: the first foreign
	/// piece at row i gives pos.y - i - 1 free rows, and a column clear to row 0 gives pos.y. The
	/// smallest value wins, e.g. 3 and 8 give 3.
	/// </summary>
	int TinhKhoangCach ()
	{
		List<int> listAllMin = new List<int> ();

		foreach (Transform child in transform) {
			Vector2 pos = LamTron (child.position);//tranh lam tron so thap phan
			for (int i = (int)pos.y; i >= 0; i--) {
				if (SoDoQuanLy.array2ChiTiet [(int)pos.x, i] != null &&
				    SoDoQuanLy.array2ChiTiet [(int)pos.x, i].transform.parent != transform) {
					listAllMin.Add ((int)pos.y - i - 1);
					break;
				} else if (i == 0 && SoDoQuanLy.array2ChiTiet [(int)pos.x, 0] == null) {
					listAllMin.Add ((int)pos.y);
				}
			}
		}
		return listAllMin.Min ();
	}

	void CapNhatChoLuoi ()
	{//xoa cac chinh no ra khoi mang truoc
		// Removes every grid entry that points at one of this pair's pieces, so no stale cell
		// stays behind the moving pair.
		for (int i = 0; i < SoDoQuanLy.cot; i++) {
			for (int j = 0; j < SoDoQuanLy.dong; j++) {
				if (SoDoQuanLy.array2ChiTiet [i, j] != null &&
				    SoDoQuanLy.array2ChiTiet [i, j].transform.parent == transform) {
					SoDoQuanLy.array2ChiTiet [i, j] = null;
				}
			}
		}
	}

	void CapNhatDongCotType ()
	{
		// Stores each child's rounded column and row on its ChiTiet and in the grid;
		// DienBienPhaHuy looks up matches from these pieces.
		foreach (Transform child in transform) {
			Vector2 pos = LamTron (child.position);
			child.gameObject.GetComponent<ChiTiet> ().GanDongCot ((int)pos.x, (int)pos.y);
			SoDoQuanLy.array2ChiTiet [(int)pos.x, (int)pos.y] = child.GetComponent<ChiTiet> ();
		}
	}

	void GameOver ()
	{
		// Landing with the pivot in the top three rows ends the game, e.g. at row 9 or above when
		// dong is 12.
		if (transform.position.y >= SoDoQuanLy.dong - 3) {
			QuanTriGame.gameOver = true;
			QuanTriGame.instance.mnUI.LuuDiem ();
			SceneManager.LoadScene (2);
		}
	}

	Vector2 LamTron (Vector2 v)
	{ 
		return new Vector2 (Mathf.Round (v.x), Mathf.Round (v.y));
	}

	bool LaVungGame (Vector2 pos)
	{
		return ((int)pos.x >= 0 && (int)pos.x < SoDoQuanLy.cot && (int)pos.y >= 0);
	}

	IEnumerator DienBienPhaHuy ()
	{
		CoCheSupXuong supXuong = new CoCheSupXuong ();

		MatchInfo match1 = supXuong.GetMatchInfo (player1.GetComponent<ChiTiet> ());
		MatchInfo match2 = supXuong.GetMatchInfo (player2.GetComponent<ChiTiet> ());
		IEnumerable<ChiTiet> tonghop = null;
		if (match1.validMatch && match2.validMatch) {
			tonghop = match1.match.Union (match2.match);
		} else if (match1.validMatch) {
			tonghop = match1.match;
		} else if (match2.validMatch) {
			tonghop = match2.match;
		}
		// Each round counts and destroys the group, lets the board collapse, then searches the
		// pieces that fell. The chain ends when that search returns null.
		while (tonghop != null) {
			NeuCoKeThu (tonghop);
			DestroyItem (tonghop);
			yield return new WaitForSeconds (0.1f);

			supXuong.SupXuong ();
			yield return new WaitForSeconds (0.1f);

			IEnumerable<ChiTiet> dsSupXuong = supXuong.TimBo3SauXup ();
			tonghop = supXuong.GetMatchInfo (dsSupXuong);
		}
	}

	void DestroyItem (IEnumerable<ChiTiet> items)
	{
		foreach (ChiTiet item in items) {
			if (item.typeKhoa == KhoaType.Khong) {
				SoDoQuanLy.array2ChiTiet [item.Cot, item.Dong] = null;
			}
			GameObject chayNo;
			if (item.typeKeThu == KeThuType.CoKeThu) {
				chayNo = Instantiate (QuanTriGame.instance.noMonter, item.transform.position, Quaternion.identity) as GameObject;
			} else {
				chayNo = Instantiate (QuanTriGame.instance.noPlayer, item.transform.position, Quaternion.identity) as GameObject;
			}
			Destroy (item.gameObject);
			Destroy (chayNo, 1.6f);
		}
		SoundGameCr.amthanhGame.TiengHieuUng (0);
	}

	void NeuCoKeThu (IEnumerable<ChiTiet> matches)
	{
		// Batches smaller than minMatch score nothing. Because slMonter keeps counting, once this
		// pair has cleared three enemies, every later qualifying batch also grants a bonus and
		// points.
		if (matches.Count () >= SoDoQuanLy.minMatch) {
			foreach (ChiTiet match in matches) {
				if (KeThuTypeHoTro.ContainsKeThu (match.typeKeThu)) {
					slMonter += 1;
					QuanTriGame.instance.mnUI.ChangeText ();
					SoDoQuanLy.slAllKeThu -= 1;
				}
				if (match.typeKhoa == KhoaType.LaKhoa) {
					QuanTriGame.instance.ThayTheKeDich (match.TypeID, match.Cot, match.Dong);
				}
			}
			if (slMonter >= 3) {
				xdDoiTuongTang ();
				QuanTriGame.instance.mnUI.TangDiem ();
			}
		}
	}

	void xdDoiTuongTang ()
	{
		// The integer Random.Range excludes its upper bound, so only slots 0 to 4 of slHieuUng are
		// raised.
		int obj = Random.Range (0, 5);
		QuanTriGame.instance.slHieuUng [obj] += 1;
		//tang thoi gian rot xuong cho Player ----------
		Camera.main.GetComponent<loadCamera> ().ftime += 10.0f;
	}

	IEnumerator loadLai ()
	{
		yield return new WaitForSeconds (1.0f);
		SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex);
	}
}
