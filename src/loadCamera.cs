using UnityEngine;

/// <summary>
/// The fall period of the pair: twice as long while ftime, the seconds of slower fall, lasts.
/// </summary>
public class loadCamera : MonoBehaviour {

	public static float _chuky = 1;
	public float chuKy = 1;
	[HideInInspector]
	public float ftime;

	void Update ()
	{
		if (ftime > 0) {
			ftime -= Time.deltaTime;
			_chuky = chuKy * 2;
		} else {
			_chuky = chuKy;
		}
	}
}
