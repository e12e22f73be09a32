using UnityEngine;

/// <summary>
/// Counts as active only while the night vision tablet tool is selected.
/// </summary>
public class NVObject : MonoBehaviour {
	public bool IsActive {
		get { return MONController.Instance.CurrentTool == TabletTool.NightVision; }
	}
}
