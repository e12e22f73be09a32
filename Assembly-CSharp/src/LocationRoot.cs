using UnityEngine;

/// <summary>
/// Root of a location level: the level forms a new object group, which Menu_Game joins and the next location change leaves.
/// </summary>
public class LocationRoot : MonoBehaviour
{
    private void Awake()
    {
        // Passing false starts a new object group, so the next DequeueObjectGroup destroys this
        // level root.
        DIContainer.ObjectHandler.EnqueueObject(gameObject, 0, false);
    }
}
