using UnityEngine;

namespace MeldeTroLib
{
    public class RayCastService
    {
        public bool GetWorldPositionAtMouse(out Vector3 worldPosition) { throw new System.NotImplementedException("Playing a location: input, inventory, combining, hints, popups, comments and state-driven objects"); }
        public bool GetGameObjectAtMouse(out GameObject gameObject)
        {
            RaycastHit hit;
            gameObject = null;
            if (Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
            {
                gameObject = hit.collider.gameObject;
            }
            return gameObject != null;
        }
    }
}
