using UnityEngine;

/// <summary>
/// Ties an effect to the panel that it is drawn with.
/// </summary>
public class RenderQueueManage : MonoBehaviour {

	public UIPanel panel;
}
