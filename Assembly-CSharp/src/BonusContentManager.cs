/*
 * At start, hands this object to the start screen's manager, reparents it under that screen, then
 * hides and disables it.
 */
using UnityEngine;

public class BonusContentManager : MonoBehaviour
{
	#region methods
	
	private void Start()
	{
		GameObject startScreen = GameObject.Find("Menu_Start");
		if (startScreen)
		{
			startScreen.GetComponent<StartScreenManager>().SetBonusContent(gameObject);
			gameObject.transform.parent = startScreen.transform;
			gameObject.SetActive(false);
			enabled = false;
		}
	}
	#endregion
}
