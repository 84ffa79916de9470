using UnityEngine;

/// <summary>
/// One piece or enemy on the board: the kind that matches compare and the cell it sits in.
/// </summary>
public class ChiTiet : MonoBehaviour {

	public string TypeID;
	public KeThuType typeKeThu;
	public KhoaType typeKhoa;
	[HideInInspector]
	public int Cot;
	[HideInInspector]
	public int Dong;

	public void GanDongCot (int cot, int dong)
	{
		Cot = cot;
		Dong = dong;
	}
}

/// <summary>
/// LaKhoa is a locked boss, which takes two hits.
/// </summary>
public enum KhoaType { Khong, LaKhoa }

public enum KeThuType { Khong, CoKeThu }

public static class KeThuTypeHoTro {

	public static bool ContainsKeThu (KeThuType type)
	{
		return type == KeThuType.CoKeThu;
	}
}
