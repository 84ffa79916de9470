using UnityEngine;

/// <summary>
/// Puts this particle system's renderer on the named sorting layer so the particles draw above or
/// below the sprites.
/// </summary>
public class SetLayerHat : MonoBehaviour {
	
	public string sortingLayerName;

	///Function that is called just before any of the update methods is called the first time.
	void Start () {
		GetComponent<ParticleSystem> ().GetComponent<Renderer> ().sortingLayerName = sortingLayerName;
	}
}
