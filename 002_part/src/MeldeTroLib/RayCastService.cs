using UnityEngine;

namespace MeldeTroLib
{
    public class RayCastService
    {
        public bool GetWorldPositionAtMouse(out Vector3 worldPosition) { throw new System.NotImplementedException("Playing a location: input, inventory, combining, hints, popups, comments and state-driven objects"); }
        public bool GetGameObjectAtMouse(out GameObject gameObject) { throw new System.NotImplementedException("Playing a location: input, inventory, combining, hints, popups, comments and state-driven objects"); }
    }
}
