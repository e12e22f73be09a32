/*
 * Builds a clickable table of contents for the children of a content folder. Awake hides and sorts
 * the content objects, then creates one list entry per object, links each entry to its object and
 * hooks its click to ContentSelected. ContentSelected hides the index and header and shows the
 * back-to-index button, and GoToIndex reverses that by hiding all content and showing the index
 * again. Close plays the Leave animation and deactivates the object when it ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MeldeTroLib.Text;

public class IndexerManager : MonoBehaviour
{
	#region fields
	
	[SerializeField]
	private string m_headerLocaIdent;
	
	[SerializeField]
	private UILabel m_headerLabel;
	
	[SerializeField]
	private Transform m_indexFolder;
	
	[SerializeField]
	private Transform m_contentFolder;
	
	[SerializeField]
	private GameObject m_indexListElementPrefab;
	
	[SerializeField]
	private GameObject m_indexButton;
	
	[SerializeField]
	private GameObject m_header;
	
	
	private List<GameObject> m_contentElements;
	
	#endregion
	#region methods
	
	private void Awake()
	{
		// The index view is what shows first, so the button that returns to it starts hidden.
		m_indexButton.SetActive(false);
		
		m_headerLabel.text = LocaHelper.Tr(m_headerLocaIdent, "." + m_headerLocaIdent);
		
		InitPages();
		
		CreateIndex();
	}
	
	private void InitPages()
	{
		m_contentElements = new List<GameObject>();
		
		foreach (Transform content in m_contentFolder)
		{
			m_contentElements.Add(content.gameObject);
			content.gameObject.SetActive(false);
		}
		
		DIContainer.ObjectHandler.SortList(m_contentElements);
	}
	
	private void CreateIndex()
	{
		foreach (GameObject content in m_contentElements)
		{
			// Entries are parented under the index folder in sorted content order, and the grid
			// lays them out once after all are added.
			GameObject newIndexElement = Instantiate(m_indexListElementPrefab) as GameObject;
			
			newIndexElement.transform.parent = m_indexFolder.transform;
			newIndexElement.transform.localPosition = new Vector3(0, 0, -50);
			newIndexElement.GetComponent<IndexListElement>().SetConnectedElement(content);
			// ContentSelected is bound by name through an EventDelegate, so renaming that method
			// breaks the click hook.
			newIndexElement.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "ContentSelected"));
		}
		// reposition
		m_indexFolder.GetComponent<UIGrid>().repositionNow = true;
	}
	
	private void OnEnable()
	{
		GetComponent<Animation>().Play("Enter");
	}
	
	public void GoToIndex()
	{
		foreach (GameObject content in m_contentElements)
		{
			// Every content object is hidden, whichever one was opened, before the index
			// reappears.
			content.SetActive(false);
		}
		
		m_indexFolder.gameObject.SetActive(true);
		m_header.SetActive(true);
		m_indexButton.SetActive(false);
	}
	
	public void ContentSelected()
	{
		m_indexFolder.gameObject.SetActive(false);
		m_header.SetActive(false);
		m_indexButton.SetActive(true);
	}
	
	public void Close()
	{
		StartCoroutine(Closing());
	}
	
	private IEnumerator Closing()
	{
		DIContainer.AudioManager.PlaySound(AudioID.sfx_ui_button_clicked, "Startscreen");
		
		Animation anim = GetComponent<Animation>();
		anim.Play("Leave");
		
		while (anim.isPlaying)
		{
			yield return null;
		}
		
		gameObject.SetActive(false);
	}
	#endregion
}
