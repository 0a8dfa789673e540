using UnityEngine;

/// <summary>
/// The start of the game. Its transform holds the child "camRoot".
/// </summary>
public class GameRunObj : MonoBehaviour {

	private static GameRunObj self = null;
	public static GameRunObj Self {
		get {
			return self;
		}
	}

	public Transform Tranself {
		get {
			return transform;
		}
	}

	void Awake () {
		self = this;
		PacketInfo.GetPacketInof ();
		Global_Variable.loadingTips = new LoadingTips ();
		Global_Variable.loadingTips.Unserialized (MyJson.MyJson.Parse (Resources.Load<TextAsset> ("config/loadingtips").text));
		HttpManager.Init (this);
	}
}
