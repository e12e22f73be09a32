/*
 * Entry in an index list that labels itself after a linked content object and activates that
 * object when opened.
 */
using UnityEngine;

public class IndexListElement : MonoBehaviour
{
	#region fields
	
	[SerializeField]
	private UILabel m_elementLabel;
	
	private GameObject m_connectedElement;
	
	#endregion
	#region methods
	
	public void SetConnectedElement(GameObject element)
	{
		m_connectedElement = element;
		
		IndexerElement indexElement = element.GetComponent<IndexerElement>();
		
		if (indexElement != null)
		{
			// The label comes from the linked object's loca ident when it has an IndexerElement,
			// otherwise from its object name.
			m_elementLabel.text = MeldeTroLib.Text.LocaHelper.Tr(indexElement.LocaIdent, "." + indexElement.LocaIdent);
		}
		else
		{
			m_elementLabel.text = element.name;
		}
	}
	
	public void OpenElement()
	{
		m_connectedElement.SetActive(true);
	}
	#endregion
}
