/*
 * Each time the object is enabled, counts how many of four map item IDs have been collected and
 * activates that many map parts, in list order.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapPopupManager : MonoBehaviour
{
	#region fields
	
	[SerializeField]
	private List<GameObject> m_mapParts;
	
	private List<int> m_partIDs;
	
	private MONController m_controller;
	
	#endregion
	#region methods
	
	private void Awake()
	{
		m_controller = MONController.Instance;
		m_partIDs = new List<int>() { 12, 50, 55, 77 };
	}
	
	private void OnEnable()
	{
		if (m_controller == null)
		{
			return;
		}
		
		int partsCollected = 0;
		
		foreach (int id in m_partIDs)
		{
			if (m_controller.Model.ContainsCollectedItem(id))
			{
				partsCollected++;
			}
		}
		
		for (int i = 0; i < m_partIDs.Count; i++)
		{
			// Only the count matters, not which IDs were collected: two collected shows parts 0
			// and 1. Parts are only switched on here, never off.
			if (partsCollected > i)
			{
				m_mapParts[i].SetActive(true);
			}
		}
	}
	#endregion
}
