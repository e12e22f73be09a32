/*
 * Drives the overlay icons of an inventory slot and holds the item's ID and text. ShowPlus hides
 * the plus icon for items listed in m_exceptionItems until the state mapped to that item is active
 * in the controller's model.
 */
using UnityEngine;
using System.Collections.Generic;

public class InventoryItemManager : MonoBehaviour
{
	#region fields
	
	[SerializeField]
	private UISprite m_iconMain;
	
	[SerializeField]
	private GameObject m_iconMagnifier;
	
	[SerializeField]
	private GameObject m_iconPlus;
	
	[SerializeField]
	private GameObject m_iconCount;
	
	
	private Dictionary<int, int> m_exceptionItems;
	
	private MONController m_controller;
	
	#endregion
	#region properties
	
	public UISprite IconMain
	{
		get
		{
			return m_iconMain;
		}
	}
	
	public int ItemID
	{
		get;
		set;
	}
	
	public string LocaText
	{
		get;
		set;
	}
	
	#endregion
	#region methods
	
	private void Awake()
	{
		m_controller = MONController.Instance;
		
		m_exceptionItems = new Dictionary<int, int>();
		// Maps an item ID to the state ID that must be active before that item may show its plus
		// icon.
		m_exceptionItems.Add(27, 11002);
		m_exceptionItems.Add(2003, 30051);
	}
	
	public void ShowMagnifier(bool value)
	{
		m_iconMagnifier.SetActive(value);
	}
	
	public void ShowPlus(bool value)
	{
		// For example, item 27 shows its plus only while state 11002 is active. Without a
		// controller, the requested value is used as given.
		if (m_controller != null && m_exceptionItems.ContainsKey(ItemID) && !m_controller.Model.StateActive(m_exceptionItems[ItemID]))
		{
			value = false;
		}
		
		m_iconPlus.SetActive(value);
	}
	#endregion
}
