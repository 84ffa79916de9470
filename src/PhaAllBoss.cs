/*
 * Runs a board-wide strike that clears locked pieces. Start centres the object on the grid and
 * triggers the Dap animation. After 0.8 s it plays a sound and shakes the camera. It removes the
 * listed locked pieces one every 0.1 s, and the object destroys itself after 3 s.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class PhaAllBoss : MonoBehaviour {

	Animator anm;
	List<ChiTiet> listBoss;
	void Awake ()
	{
		anm = GetComponent<Animator> ();
		listBoss = new List<ChiTiet>();
	}
	// Use this for initialization
	void Start () {
		transform.position = new Vector3 (SoDoQuanLy.cot / 2, SoDoQuanLy.dong / 2);
		anm.SetBool ("Dap", true);
		Invoke ("ThucHienRung", 0.8f);
		StartCoroutine (HuyAllBoss ());
		Destroy (gameObject, 3); 
	}

	IEnumerator HuyAllBoss ()
	{
		dsBoss ();
		foreach (ChiTiet child in listBoss) {
			yield return new WaitForSeconds (.1f);
			GameObject vuno = Instantiate (QuanTriGame.instance.noMonter, child.transform.position, Quaternion.identity) as GameObject;
			Destroy (vuno, 1);
			// The manager is told the piece's type and cell before the piece is destroyed, and
			// each removal lowers the remaining-enemy count by one.
			QuanTriGame.instance.ThayTheKeDich (child.TypeID, child.Cot, child.Dong);
			Destroy (child.gameObject);
			SoDoQuanLy.slAllKeThu -= 1;
		}
	}
	List<ChiTiet> dsBoss ()
	{
		for (int i = 0; i < SoDoQuanLy.cot; i++) {
			for (int j = 0; j < SoDoQuanLy.dong; j++) {
				// Only occupied cells whose piece has typeKhoa LaKhoa are collected, scanning
				// column by column.
				if (SoDoQuanLy.array2ChiTiet [i, j] != null && SoDoQuanLy.array2ChiTiet [i, j].typeKhoa == KhoaType.LaKhoa) {
					listBoss.Add (SoDoQuanLy.array2ChiTiet [i, j]);
				}
			}
		}
		return listBoss;
	}

	void ThucHienRung ()
	{
		SoundGameCr.amthanhGame.TiengHieuUng (3);
		Camera.main.GetComponent<CameraLac> ().RungLac ();
	}
}
