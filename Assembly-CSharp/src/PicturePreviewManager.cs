/*
 * Shows a full-scale picture with a half-second alpha fade and can save part of it as a PNG in the
 * user's Pictures folder. While a fade runs, m_isFading makes open and close requests be ignored;
 * OnEnable clears it and hides the full-scale sprite each time. When export is turned off, the
 * export button and path label are hidden.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;

public class PicturePreviewManager : MonoBehaviour
{
	#region fields
	
	[SerializeField]
	private bool m_exportable = true;
	
	[SerializeField]
	private UISprite m_fullScaleSprite;
	
	[SerializeField]
	private UILabel m_pathLabel;
	
	[SerializeField]
	private GameObject m_exportButton;
	
	[SerializeField]
	private string m_OutputFileName = "NoName";
	
	
	private bool m_isFading;
	
	#endregion
	#region methods
	
	private void Awake()
	{
		if (m_exportable)
		{
			m_pathLabel.text = "Export path: " + Environment.GetFolderPath(Environment.SpecialFolder.MyPictures, Environment.SpecialFolderOption.Create);
		}
		else
		{
			m_exportButton.SetActive(false);
			m_pathLabel.enabled = false;
		}
	}
	
	private void OnEnable()
	{
		m_fullScaleSprite.gameObject.SetActive(false);
		m_isFading = false;
	}
	
	public void OpenFullScale()
	{
		if (m_isFading)
		{
			return;
		}
		
		StartCoroutine(SetFullScaleActive(true));
	}
	
	public void CloseFullScale()
	{
		if (m_isFading)
		{
			return;
		}
		
		StartCoroutine(SetFullScaleActive(false));
	}
	
	private IEnumerator SetFullScaleActive(bool value)
	{
		m_isFading = true;
		
		if (value)
		{
			// The sprite must be active before fading in, and it is deactivated only after fading
			// out.
			m_fullScaleSprite.gameObject.SetActive(true);
		}
		
		float duration = 0.5f;
		
		float timer = 0f;
		
		// Timer clamping ends the loop exactly at 0.5 s. Alpha rises from 0 to 1 when opening and
		// is mirrored to fall when closing.
		while (timer != duration)
		{
			timer += Time.deltaTime;
			if (timer > duration)
			{
				timer = duration;
			}
			
			float alphaValue = timer / duration;
			if (!value)
			{
				alphaValue = 1f - alphaValue;
			}
			
			m_fullScaleSprite.alpha = alphaValue;
			
			yield return null;
		}
		
		if (!value)
		{
			m_fullScaleSprite.gameObject.SetActive(false);
		}
		
		m_isFading = false;
	}
	
	public void ExportPicture()
	{
		Texture2D tex = (Texture2D)m_fullScaleSprite.mainTexture;
		
		Texture2D newTex = new Texture2D(1024, 768, tex.format, false, true);
		
		// Copies a 1024x768 block starting at pixel row 256 of the source, so the source must be
		// at least 1024 wide and 1024 high, and its pixels must be readable.
		newTex.SetPixels(0, 0, 1024, 768, tex.GetPixels(0, 256, 1024, 768));
		newTex.Apply();
		
		string folder = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures, Environment.SpecialFolderOption.Create);
		
		// The file name is fixed, so each export overwrites the previous file of that name.
		string path = folder + Path.DirectorySeparatorChar + m_OutputFileName + ".png";
		
		File.WriteAllBytes(path, newTex.EncodeToPNG());
	}
	#endregion
}
