/*
 * Button handlers that open the tablet menu, either directly or after the tablet's night-vision
 * coroutine has finished.
 */
using System.Collections;
using UnityEngine;

public class OpenGameMenuElement : MonoBehaviour {

    public void OpenTablet() {
        MONController.Instance.GameMenuScript.Tablet.OpenTablet();
    }

    public void GotNightVision() {
        StartCoroutine(GotNightVisionCo());
    }

    private IEnumerator GotNightVisionCo() {
        // Yielding on the nested coroutine holds OpenTablet back until the night-vision sequence
        // ends.
        yield return StartCoroutine(MONController.Instance.GameMenuScript.Tablet.gotNightVisionDevice());
        MONController.Instance.GameMenuScript.Tablet.OpenTablet();        
    }

	
}
