/*
 * Fits this object's scale and the camRoot child's position to the screen's aspect ratio, at Start
 * and on each resize event until OnDestroy unsubscribes.
 */
using UnityEngine;

public class BGResize : MonoBehaviour {

	void Start () {
		OnScreenResize();
        UICamera.onScreenResize += OnScreenResize;
    }

	void OnDestroy () {
		UICamera.onScreenResize -= OnScreenResize;
	}

	void OnScreenResize () {
	    float width = Screen.width;
        float height = Screen.height;
        // Reported pixel sizes replace Screen's unless either is the string "0".
        if(!PacketInfo.widthPixels.Equals("0") && !PacketInfo.heightPixels.Equals("0"))
        {
            width = float.Parse(PacketInfo.widthPixels);
            height = float.Parse(PacketInfo.heightPixels);
        }

	    float aspectRatio = width/height;

		// Clamped to 0..1: aspect 1.5555556 gives 0.5, so size 21.5.
		float remedy_value = Mathf.InverseLerp(1.7777778f, 1.3333334f, aspectRatio);

		Transform camRootTr = GameRunObj.Self.Tranself.FindChild("camRoot");
		camRootTr.localPosition = Vector3.Lerp(new Vector3 (0f, 8.8f, -13.2f), new Vector3 (0f, 11f, -15.7f), remedy_value);

		float size = Mathf.Lerp(20f, 23f, remedy_value);

		transform.localScale = new Vector3 (size * (width / height), 0f, size);
	}
}
