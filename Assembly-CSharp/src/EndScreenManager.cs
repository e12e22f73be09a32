/*
 * Restarts the game by reloading the Root scene.
 */
using UnityEngine;


public class EndScreenManager : MonoBehaviour {
	public void RestartGame()
	{
		Application.LoadLevel("Root");
	}
}
