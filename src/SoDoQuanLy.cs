using UnityEngine;

/// <summary>
/// The board: the grid of pieces and enemies, the level's enemies and the falling pairs.
/// </summary>
public class SoDoQuanLy : MonoBehaviour {

	public static int cot = 8;
	public static int dong = 16;
	public static int minMatch = 3;
	public static ChiTiet[,] array2ChiTiet;
	public static int slAllKeThu;

	// one piece per kind
	public GameObject[] manhGhep;
	// the kinds' enemies and their locked bosses
	public GameObject[] keThu;

	/// <summary>
	/// A fresh grid with tangKeThu enemies at random free cells in the lowest Min (level, dong / 2) rows.
	/// </summary>
	public void SetupLevel (int level, int tangKeThu)
	{
		array2ChiTiet = new ChiTiet[cot, dong];
		slAllKeThu = 0;
		int soDong = Mathf.Min (level, dong / 2);
		while (slAllKeThu < tangKeThu) {
			int x = Random.Range (0, cot);
			int y = Random.Range (0, soDong);
			if (array2ChiTiet [x, y] == null) {
				DatVao (keThu [Random.Range (0, keThu.Length)], x, y);
			}
		}
	}

	/// <summary>
	/// A new pair at the top: child 0 on the pivot, child 1 one column to its right.
	/// </summary>
	public void taoPlayerChild ()
	{
		GameObject cap = new GameObject ("Player");
		cap.transform.position = new Vector3 (cot / 2 - 1, dong - 1);
		for (int i = 0; i < 2; i++) {
			GameObject manh = Instantiate (manhGhep [Random.Range (0, manhGhep.Length)], new Vector3 (cot / 2 - 1 + i, dong - 1), Quaternion.identity) as GameObject;
			manh.transform.parent = cap.transform;
		}
		cap.AddComponent<Player> ();
	}

	/// <summary>
	/// Puts an unlocked enemy of that kind into the cell, as a matched boss's second life.
	/// </summary>
	public void ThayTheKeThu (string type, int posx, int posy)
	{
		foreach (GameObject mau in keThu) {
			ChiTiet ct = mau.GetComponent<ChiTiet> ();
			if (ct.TypeID == type && ct.typeKhoa == KhoaType.Khong) {
				DatVao (mau, posx, posy);
				return;
			}
		}
	}

	void DatVao (GameObject mau, int x, int y)
	{
		GameObject obj = Instantiate (mau, new Vector3 (x, y), Quaternion.identity) as GameObject;
		ChiTiet ct = obj.GetComponent<ChiTiet> ();
		ct.GanDongCot (x, y);
		array2ChiTiet [x, y] = ct;
		if (KeThuTypeHoTro.ContainsKeThu (ct.typeKeThu)) {
			slAllKeThu += 1;
		}
	}
}
