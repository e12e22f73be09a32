/*
 * Plain value holding one mail message: ID, the other person, title, body text and whether you
 * sent it.
 */
using UnityEngine;

public struct EMail
{
	public int ID;
	public string Person;
	public string Title;
	public bool SendByYou;
	public string Text;

	public EMail(int id, string person, string title, bool sendByYou, string text)
	{
		ID = id;
		Person = person;
		Title = title;
		SendByYou = sendByYou;
		Text = text;
	}
}
