using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MatchInfo {

	public List<ChiTiet> match = new List<ChiTiet> ();

	public bool validMatch {
		get { return match.Count >= SoDoQuanLy.minMatch; }
	}
}

/// <summary>
/// Finds the runs of one kind on the board and lets pieces fall into empty cells.
/// </summary>
public class CoCheSupXuong {

	List<ChiTiet> daXup = new List<ChiTiet> ();

	/// <summary>
	/// The runs of at least minMatch cells through the piece's cell, across and down.
	/// </summary>
	public MatchInfo GetMatchInfo (ChiTiet ct)
	{
		return new MatchInfo { match = Day (ct, 1, 0).Union (Day (ct, 0, 1)).ToList () };
	}

	/// <summary>
	/// The union of the runs of every piece given, or null when there is none.
	/// </summary>
	public IEnumerable<ChiTiet> GetMatchInfo (IEnumerable<ChiTiet> ds)
	{
		List<ChiTiet> tong = ds.SelectMany (ct => GetMatchInfo (ct).match).Distinct ().ToList ();
		return tong.Count > 0 ? tong : null;
	}

	List<ChiTiet> Day (ChiTiet ct, int dx, int dy)
	{
		List<ChiTiet> day = new List<ChiTiet> ();
		int x = ct.Cot, y = ct.Dong;
		// back to the start of the run, then along it
		while (CungLoai (ct, x - dx, y - dy)) {
			x -= dx;
			y -= dy;
		}
		for (; CungLoai (ct, x, y); x += dx, y += dy) {
			day.Add (SoDoQuanLy.array2ChiTiet [x, y]);
		}
		return day.Count >= SoDoQuanLy.minMatch ? day : new List<ChiTiet> ();
	}

	bool CungLoai (ChiTiet ct, int x, int y)
	{
		return x >= 0 && y >= 0 && x < SoDoQuanLy.cot && y < SoDoQuanLy.dong &&
		SoDoQuanLy.array2ChiTiet [x, y] != null && SoDoQuanLy.array2ChiTiet [x, y].TypeID == ct.TypeID;
	}

	/// <summary>
	/// Every piece that is not an enemy falls to the lowest empty cell below it; enemies stay.
	/// </summary>
	public void SupXuong ()
	{
		daXup = new List<ChiTiet> ();
		for (int x = 0; x < SoDoQuanLy.cot; x++) {
			for (int y = 1; y < SoDoQuanLy.dong; y++) {
				ChiTiet ct = SoDoQuanLy.array2ChiTiet [x, y];
				if (ct == null || KeThuTypeHoTro.ContainsKeThu (ct.typeKeThu)) {
					continue;
				}
				int d = y;
				while (d > 0 && SoDoQuanLy.array2ChiTiet [x, d - 1] == null) {
					d--;
				}
				if (d < y) {
					SoDoQuanLy.array2ChiTiet [x, d] = ct;
					SoDoQuanLy.array2ChiTiet [x, y] = null;
					ct.GanDongCot (x, d);
					ct.transform.position = new Vector3 (x, d);
					daXup.Add (ct);
				}
			}
		}
	}

	/// <summary>
	/// The pieces that the last SupXuong moved.
	/// </summary>
	public List<ChiTiet> TimBo3SauXup ()
	{
		return daXup;
	}
}
