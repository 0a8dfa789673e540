using UnityEngine;

public class ResHelper {

	private static ResHelper self = new ResHelper ();
	public static ResHelper Self {
		get {
			return self;
		}
	}

	/// <summary>
	/// A new copy of the effect under Resources "particle/", or null when there is none.
	/// </summary>
	public GameObject LoadParticle (string name) {
		GameObject prefab = Resources.Load<GameObject> ("particle/" + name);
		if (prefab == null) {
			return null;
		}
		return GameObject.Instantiate (prefab);
	}
}
