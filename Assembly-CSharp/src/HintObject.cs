/*
 * Keeps the controller's HintObjects list in step with whether this object is active: enabling
 * adds it once, disabling removes it. Objects on layer 10 get the Popup hint layer, and objects
 * with a LocationChanger whose target room name starts with 'C' are never added.
 */
using UnityEngine;

public class HintObject : MonoBehaviour
{
	#region fields
	
	protected MONController m_controller;
	
	private HintLayer m_hintLayer;
	
	#endregion
	#region properties
		
	public HintLayer Layer
	{
		get
		{
			return m_hintLayer; 
		}
	}
	
	#endregion
	#region methods
	
	public void OnEnable()
	{
		// The controller is fetched only once, on the first enable.
		if (m_controller == null)
		{
			m_controller = MONController.Instance;
		}
		
		// check if the game object is in popup layer
		if (gameObject.layer == 10)
		{
			// assign hint highlight layer
			m_hintLayer = HintLayer.Popup;
		}
		
		RegisterAsHintObject();
	}
	
	protected void RegisterAsHintObject()
	{
		if (m_controller == null)
		{
			return;
		}
		
		// avoid scene changers
		LocationChanger locChanger = GetComponent<LocationChanger>();
		if (locChanger != null && locChanger.TargetRoom.ToString().ToCharArray()[0] == 'C')
		{
			return;
		}
		
		// The Contains check keeps a single entry even if the object is enabled more than once.
		if (!m_controller.HintObjects.Contains(gameObject))
		{
			m_controller.HintObjects.Add(gameObject);
		}
	}
	
	public void OnDisable()
	{
		UnregisterAsHintObject();
	}
	
	protected void UnregisterAsHintObject()
	{
		if (m_controller == null)
		{
			return;
		}
		
		if (m_controller.HintObjects.Contains(gameObject))
		{
			m_controller.HintObjects.Remove(gameObject);
		}
	}
	
	#endregion
}
