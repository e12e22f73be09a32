/*
 * A draggable item that records its start position on Awake. Reset moves it back there, re-enables
 * its collider and restores its drag layer, while Use destroys it.
 */
using UnityEngine;


public class CombDragItem : HintObject {
	[SerializeField]
	private int m_itemID;
	private Vector3 m_origin;
	
	// Properties
	public int ItemID { get{ return m_itemID; } }

	public void Awake()
	{
		Vector3 pos = gameObject.transform.position;
		m_origin = new Vector3(pos.x, pos.y, pos.z);
	}

	// Public
	public void Reset()
	{
		gameObject.transform.position = m_origin;
		GetComponent<BoxCollider>().enabled = true;
		gameObject.layer = (int) Layers.CombinationDragItem;
	}
	
	public void Use()
	{
		Destroy(gameObject);
	}
	
}
