using UnityEngine;

/// <summary>
/// The bridge to the phone shell; its coroutines outlive the screens that start them.
/// </summary>
public class VelnetraSDK : MonoBehaviour {

	private static VelnetraSDK self = null;
	public static VelnetraSDK Self {
		get {
			return self;
		}
	}

	void Awake () {
		self = this;
	}

	public static string CallPlatform_API (string className, int cmd, string json) {
		return new AndroidJavaClass (className).CallStatic<string> ("CallPlatform_API", cmd, json);
	}
}
