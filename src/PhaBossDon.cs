/*
 * Clears one piece tagged Boss on contact. It plays a sound, has the manager replace that piece's
 * grid cell, and shows a one-second explosion. It then lowers the remaining-enemy count and
 * destroys both the piece and itself; if nothing is hit, it disappears after 6 s.
 */
using UnityEngine;
using System.Collections;

public class PhaBossDon : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine (HuyObj ());	
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		if (other.gameObject.CompareTag ("Boss")) {
			SoundGameCr.amthanhGame.TiengHieuUng (5);
			ChiTiet chiTietBoss = other.gameObject.GetComponent<ChiTiet> ();
			QuanTriGame.instance.ThayTheKeDich (chiTietBoss.TypeID, chiTietBoss.Cot, chiTietBoss.Dong);
			GameObject vuno = Instantiate (QuanTriGame.instance.noMonter, other.transform.position, Quaternion.identity) as GameObject;
			Destroy (vuno, 1);
			Destroy (other.gameObject);
			SoDoQuanLy.slAllKeThu -= 1;
			Destroy (gameObject);
		}
	}
	IEnumerator HuyObj ()
	{
		yield return new WaitForSeconds (6f);
		Destroy (this.gameObject);
	}
}
