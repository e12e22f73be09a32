/*
 * Serializable record of one location's trigger entries, appended one at a time; TestManager adds
 * each entry as a [show states, hide states] pair.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;

[DataContract]
public class LocationData {
	[DataMember]
	private List<List<List<int>>> m_triggerStates = new List<List<List<int>>>();
	public List<List<List<int>>> TriggerStates {
		get { return m_triggerStates; }
	}
	
	public void AddTriggerStates(List<List<int>> triggerStates) {
		m_triggerStates.Add(triggerStates);
	}
}
