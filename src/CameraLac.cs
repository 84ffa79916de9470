using UnityEngine;
using System.Collections;

/// <summary>
/// Shakes the camera by small random offsets for a short time, then puts it back.
/// </summary>
public class CameraLac : MonoBehaviour {

	public float thoiGianRung = 0.5f;

	public void RungLac ()
	{
		StartCoroutine (Rung ());
	}

	IEnumerator Rung ()
	{
		Vector3 goc = transform.position;
		for (float t = 0; t < thoiGianRung; t += Time.deltaTime) {
			transform.position = goc + new Vector3 (Random.Range (-1, 2) * .1f, Random.Range (-1, 2) * .1f);
			yield return null;
		}
		transform.position = goc;
	}
}
