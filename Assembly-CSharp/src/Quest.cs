/*
 * Plain value pairing a quest's text with two ints, its required and accomplished states.
 */
using UnityEngine;

public struct Quest
{
	public string Text;
	public int RequiredState;
	public int AccomplishedState;

	public Quest(string text, int requiredState, int accomplishedState)
	{
		Text = text;
		RequiredState = requiredState;
		AccomplishedState = accomplishedState;
	}
}
