/*
 * Mutes or unmutes the attached AudioSource from a button and swaps the button's sprite to match.
 * The flag is static, so Awake reapplies the last choice each time this object loads in a scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MusicBGCr : MonoBehaviour {

	public static bool musicChange = false;
	/// <summary>
	/// Index 0 is shown while sound plays and index 1 while it is muted.
	/// </summary>
	public Sprite[] imgNutNhac;
	AudioSource amThanhSource;
	public Button btnAmThanh;

	void Awake ()
	{
		amThanhSource = GetComponent<AudioSource> ();
		KtraAmThanh ();
	}
	public void MusicChange ()
	{
		musicChange = !musicChange;
		if (musicChange) {
			amThanhSource.mute = true;
			btnAmThanh.image.sprite = imgNutNhac [1];
		} else {
			amThanhSource.mute = false;
			btnAmThanh.image.sprite = imgNutNhac [0];
		}
	}
	/// <summary>
	/// Clears the saved PhaKeyKhoa value, sets ChonLvCr.levelOfGame to 5 for QuanTriGame to read in
	/// Awake, and loads scene index 1.
	/// </summary>
	public void ChonLevel ()
	{
		PlayerPrefs.SetInt ("PhaKeyKhoa", 0);
		ChonLvCr.levelOfGame = 5;
		SceneManager.LoadScene (1);
	}
	void KtraAmThanh ()
	{
		if (musicChange) {
			amThanhSource.mute = true;
			btnAmThanh.image.sprite = imgNutNhac [1];
		} else {
			amThanhSource.mute = false;
			btnAmThanh.image.sprite = imgNutNhac [0];
		}
	}
}
