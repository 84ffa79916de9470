using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the score; its Texts sit on the manager's children so they survive scene loads.
/// </summary>
public class ManagerUI : MonoBehaviour {

	public Text txtDiem;
	public Text txtKeThu;
	// bonus for three enemies in one match
	public int diemThuong = 10;
	int diem;

	public void KhoiTaoText ()
	{
		diem = 0;
		ShowText ();
	}
	public void GanGtriText ()
	{
		txtKeThu.text = SoDoQuanLy.slAllKeThu.ToString ();
	}
	public void ShowText ()
	{
		txtDiem.text = diem.ToString ();
	}
	public void ChangeText ()
	{
		diem += 1;
		ShowText ();
	}
	public void TangDiem ()
	{
		diem += diemThuong;
		ShowText ();
	}
	public void LuuDiem ()
	{
		PlayerPrefs.SetInt ("Diem", diem);
	}
}
