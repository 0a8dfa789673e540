using UnityEngine;

/// <summary>
/// Attach this script to a child camera if you want it to help manage its viewport.
/// Rather than having your camera render to the entire screen, you may want it to render
/// into a smaller viewport. Good examples are mini-maps, camera-produced textures,
/// 3D UIs and so on.
/// </summary>

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
    public float fullSize = 1f;

    Camera mCam;

    void Start ()
    {
        mCam = GetComponent<Camera>();
        if (sourceCamera == null) sourceCamera = Camera.main;
    }

    void LateUpdate ()
    {
        // Both corners must be set; with either one missing the viewport and size keep their last
        // values.
        if (topLeft != null && bottomRight != null)
        {
            Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

            // Screen points become 0..1 viewport fractions; y starts at the bottom, so the
            // bottom-right corner gives the origin. Example: tl (100,500), br (300,200) on
            // 1000x800 gives x 0.1, y 0.25, w 0.2, h 0.375.
            Rect rect = new Rect(
                tl.x / Screen.width,
                br.y / Screen.height,
                (br.x - tl.x) / Screen.width,
                (tl.y - br.y) / Screen.height);

            // The orthographic size scales with the viewport height, so a half-height viewport
            // gets half of fullSize.
            float size = fullSize * rect.height;

            // Assigned only on change, so an unchanged frame writes nothing to the camera.
            if (rect != mCam.rect) mCam.rect = rect;
            if (mCam.orthographicSize != size) mCam.orthographicSize = size;
        }
    }
}
