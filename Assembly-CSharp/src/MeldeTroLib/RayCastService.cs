/*
 * Answers mouse queries through Camera.main, returning false when there is no main camera.
 * GetWorldPositionAtMouse gives the start of the ray under the mouse, which lies on the camera's
 * near plane. GetGameObjectAtMouse gives the object whose collider that ray hits first, or false
 * when it hits none.
 */
using UnityEngine;

namespace MeldeTroLib
{
    /// <summary>
    /// Finds what lies under the mouse through the main camera.
    /// </summary>
    public class RayCastService
    {
        public bool GetWorldPositionAtMouse(out Vector3 worldPosition)
        {
            worldPosition = Vector3.zero;
            if (Camera.main == null)
            {
                return false;
            }
            worldPosition = Camera.main.ScreenPointToRay(Input.mousePosition).origin;
            return true;
        }

        public bool GetGameObjectAtMouse(out GameObject gameObject)
        {
            gameObject = null;
            RaycastHit hit;
            if (Camera.main == null || !Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
            {
                return false;
            }
            gameObject = hit.collider.gameObject;
            return true;
        }
    }
}
