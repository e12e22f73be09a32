/*
 * Plain value holding a note's ID, title and text.
 */
using UnityEngine;

public struct Note
{
	public int ID;
	public string Title;
	public string Text;

	public Note(int id, string title, string text)
	{
		ID = id;
		Title = title;
		Text = text;
	}
}
