/*
 * Shows the children of a content folder one page at a time, cross-fading their panels and
 * updating the back and forward buttons and an "n/total" label. Awake collects and sorts the
 * pages, hides them all and fades the first one in, and OnEnable repeats the hide-and-fade-in each
 * time the object is shown. m_fading blocks new page turns while a fade coroutine runs. Close
 * plays the Leave animation and deactivates the object when it ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MeldeTroLib.Text;

public class DynamicContentManager : MonoBehaviour
{
	#region fields
	
	[SerializeField]
	private bool m_deactivateBackgrounds = false;
	
	[SerializeField]
	private string m_headerLocaIdent;
	
	[SerializeField]
	private UILabel m_headerLabel;
	
	[SerializeField]
	private Transform m_contentFolder;
	
	private List<GameObject> m_pages;
	
	[SerializeField]
	private List<GameObject> m_moveButtons;
	
	[SerializeField]
	private UILabel m_pageNumberLabel;
	
	[SerializeField]
	private List<GameObject> m_backgroundObjects;
	
	[SerializeField]
	private bool m_enableFade = true;
	
	[SerializeField]
	private float m_pageFadeDuration = 1f;
	
	
	private int m_currentPageIndex;
	
	private bool m_fading = false;
	#endregion
	#region methods
	
	private void Awake()
	{
		if (m_deactivateBackgrounds)
		{
			foreach (GameObject background in m_backgroundObjects)
			{
				background.SetActive(false);
			}
		}
		
		m_headerLabel.text = LocaHelper.Tr(m_headerLocaIdent, "." + m_headerLocaIdent);
		
		InitPages();
		
		InitButtons();
		
		RefreshButtons();
	}
	
	private void InitPages()
	{
		m_pages = new List<GameObject>();
		
		foreach (Transform content in m_contentFolder)
		{
			m_pages.Add(content.gameObject);
			content.gameObject.SetActive(false);
		}
		
		DIContainer.ObjectHandler.SortList(m_pages);
		
		if (m_pages.Count > 0)
		{
			StartCoroutine(FadePages(0, true));
		}
	}
	
	private void InitButtons()
	{
		foreach (GameObject button in m_moveButtons)
		{
			// With one page or none, both move buttons stay hidden.
			button.SetActive(m_pages.Count > 1);
		}
	}
	
	private void RefreshButtons()
	{
		// Button 0 moves back and button 1 moves forward. With 3 pages at index 2, back is
		// enabled, forward is disabled and the label reads "3/3".
		m_moveButtons[0].GetComponent<UIButton>().isEnabled = m_currentPageIndex != 0;
		m_moveButtons[1].GetComponent<UIButton>().isEnabled = m_currentPageIndex != m_pages.Count - 1;
		
		m_pageNumberLabel.text = (m_currentPageIndex + 1) + "/" + m_pages.Count;
	}
	
	public void OnReverse()
	{
		if (m_fading)
		{
			return;
		}
		
		// The index is not clamped here; the buttons disabled at either end keep it within 0 to
		// Count-1.
		StartCoroutine(FadePages(m_currentPageIndex - 1));
	}
	
	public void OnForward()
	{
		if (m_fading)
		{
			return;
		}
		
		StartCoroutine(FadePages(m_currentPageIndex + 1));
	}
	
	private IEnumerator FadePages(int newIndex, bool onlyIn = false)
	{
		m_fading = true;
		
		DIContainer.AudioManager.PlaySound(AudioID.sfx_ui_button_clicked, "Startscreen");
		
		// On a first fade-in both indexes can be the same page; with onlyIn set, the out panel is
		// fetched but left untouched.
		UIPanel outPanel = m_pages[m_currentPageIndex].GetComponent<UIPanel>();
		UIPanel inPanel = m_pages[newIndex].GetComponent<UIPanel>();
		
		m_pages[newIndex].SetActive(true);
		
		if (m_enableFade)
		{
			float timer = 0f;
			
			// The timer is clamped to the duration, so the exact comparison does end the loop.
			// With duration 1 and frames of 0.4 s, alpha goes 0.4, 0.8, 1.0. A duration of 0 skips
			// the loop.
			while (timer != m_pageFadeDuration)
			{
				timer += Time.deltaTime;
				if (timer > m_pageFadeDuration)
				{
					timer = m_pageFadeDuration;
				}
				
				float value = timer / m_pageFadeDuration;
				
				if (!onlyIn)
				{
					outPanel.alpha = 1f - value;
				}
				
				inPanel.alpha = value;
				
				yield return null;
			}
		}
		else
		{
			if (!onlyIn)
			{
				outPanel.alpha = 0f;
			}
			
			inPanel.alpha = 1f;
		}
		
		// The old page is deactivated only after the fade, so both pages stay visible while
		// crossing.
		if (!onlyIn)
		{
			m_pages[m_currentPageIndex].SetActive(false);
		}
		
		m_currentPageIndex = newIndex;
		RefreshButtons();
		
		m_fading = false;
	}
	
	private void OnEnable()
	{
		GetComponent<Animation>().Play("Enter");
		
		foreach (GameObject page in m_pages)
		{
			page.SetActive(false);
		}
		
		if (m_pages.Count > 0)
		{
			StartCoroutine(FadePages(0, true));
		}
	}
	
	public void Close()
	{
		DIContainer.AudioManager.PlaySound(AudioID.sfx_ui_button_clicked, "Startscreen");
		StartCoroutine(Closing());
	}
	
	private IEnumerator Closing()
	{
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
