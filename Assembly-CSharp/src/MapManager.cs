/*
 * Opens and closes the tablet map by animation. On opening, every child TabletMapButtonManager,
 * inactive ones included, is initialized with its location's entry from the prebuild JSON, which
 * Awake reads once from Resources.
 */
using UnityEngine;
using Newtonsoft.Json;

public class MapManager : MonoBehaviour {

	public bool m_mapOpen;

	[SerializeField] private Animation m_animation;

	private PrebuildData m_prebuildData;

	void Awake() {
		m_prebuildData = JsonConvert.DeserializeObject<PrebuildData>(((TextAsset)Resources.Load("Prebuild/prebuild")).text);
	}

	public bool RefreshMapButtons() {
		bool isPoi = false;
		foreach (TabletMapButtonManager button in GetComponentsInChildren<TabletMapButtonManager>(true)) {
			isPoi |= button.Initialize(m_prebuildData.GetData(button.GetCurrentLocation()), this);
		}
		return isPoi;
	}

	public void OpenMap() {
		m_mapOpen = true;
		RefreshMapButtons();
		m_animation.Play("Enter");
	}

	public void CloseMap() {
		m_mapOpen = false;
		m_animation.Play("Leave");
	}
}
