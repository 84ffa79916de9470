using UnityEngine;

/// <summary>
/// The scene's sound effects: 0 a match, 3 the quake, 5 a boss hit.
/// </summary>
public class SoundGameCr : MonoBehaviour {

	public static SoundGameCr amthanhGame;
	public AudioClip[] hieuUng;
	public AudioClip amPlayer;
	AudioSource nguon;

	void Awake ()
	{
		amthanhGame = this;
		nguon = GetComponent<AudioSource> ();
	}
	public void TiengHieuUng (int i)
	{
		nguon.PlayOneShot (hieuUng [i]);
	}
	public void ATPlayer ()
	{
		nguon.PlayOneShot (amPlayer);
	}
}
