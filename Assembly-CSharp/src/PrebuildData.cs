/*
 * Serializable map from each Location value to its LocationData; TestManager fills it during the
 * walkthrough and writes it as JSON.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;

[DataContract]
public class PrebuildData {
	[DataMember]
	private Dictionary<Location, LocationData> m_locationData = new Dictionary<Location, LocationData>();

	/// <summary>
	/// Every enum value gets an entry up front, so the indexer in AddTriggerStates finds a key for
	/// any Location.
	/// </summary>
	public PrebuildData() {
		foreach (Location location in System.Enum.GetValues(typeof(Location))) {
			m_locationData.Add(location, new LocationData());
		}
	}
	
	public void AddTriggerStates(Location location, List<List<int>> triggerStates) {
		m_locationData[location].AddTriggerStates(triggerStates);
	}

	public LocationData GetData(Location location) {
		// Returns null instead of throwing when the key is absent.
		if (!m_locationData.ContainsKey(location)) { return null; }
		return m_locationData[location];
	}
}
