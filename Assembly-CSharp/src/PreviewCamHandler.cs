/*
 * Removes this object whenever the game controller exists or an object named Testenvironment is in
 * the scene, so it remains only when neither is present.
 */
using UnityEngine;

public class PreviewCamHandler : MonoBehaviour
{
    private void Awake()
    {
        if (MONController.Instance != null || GameObject.Find("Testenvironment") != null)
        {
            Destroy(gameObject);
        }
    }
}
