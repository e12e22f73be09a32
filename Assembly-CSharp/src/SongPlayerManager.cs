/*
 * Backs one song entry: it shows the localized title for its AudioID and plays or stops that song
 * as a theme through the audio manager. It can also copy the matching file from StreamingAssets
 * into a subfolder of the user's Music folder.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using MeldeTroLib.Text;

public class SongPlayerManager : MonoBehaviour
{
	#region fields
	
	[SerializeField]
	private AudioID m_audioFile;
	
	[SerializeField]
	private UILabel m_titleLable;
	
	[SerializeField]
	private List<GameObject> m_buttons;
	
	#endregion
	#region methods
	
	private void Start()
	{
		m_titleLable.text = LocaHelper.Tr(m_audioFile.ToString(), "." + m_audioFile.ToString());
	}
	
	public void ExportAudio()
	{
		string fileName = string.Empty;
		// Maps each theme ID to its export file name; any other ID leaves the name empty.
		switch (m_audioFile)
		{
		case AudioID.Music_MainTheme:
			fileName = "MON - Theme - Main.mp3";
			break;
			
		case AudioID.Music_MinigameTheme:
			fileName = "MON - Theme - Puzzle.mp3";
			break;
			
		case AudioID.Music_ActionTheme:
			fileName = "MON - Theme - Action.mp3";
			break;
			
		case AudioID.Music_NeutralTheme:
			fileName = "MON - Theme - Neutral.mp3";
			break;
			
		case AudioID.Music_SuspenseTheme:
			fileName = "MON - Theme - Suspense.mp3";
			break;
			
		default:
			break;
		}
		
		// The source file is named after the enum member, with no extension.
		string sourcePath = Path.Combine(Application.streamingAssetsPath, m_audioFile.ToString());
		
		string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyMusic, Environment.SpecialFolderOption.Create), "Mystery Of Neuschwanstein");
		
		if (!Directory.Exists(folder))
		{
			Directory.CreateDirectory(folder);
		}
		
		string destFile = Path.Combine(folder, fileName);
		
		// An existing exported file is kept; the copy happens only when none exists yet.
		if (!File.Exists(destFile))
		{
			File.Copy(sourcePath, destFile);
		}
	}
	
	public void PlayAudio()
	{
		// AudioID.None is skipped, so an entry without a song plays nothing.
		if (m_audioFile != AudioID.None)
		{
			DIContainer.AudioManager.StartTheme(m_audioFile, 0, true, false, true, true, "SongPlayerManager");
		}
	}
	public void StopAudio()
	{
		DIContainer.AudioManager.StopThemes(false, "SongPlayerManager");
	}
	
	#endregion
}
