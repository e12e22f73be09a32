using UnityEngine;
using System.Collections.Generic;

public class JigsawSolutionSet : MonoBehaviour
{
    [SerializeField]
    private List<Transform> m_setElements;

    /// <summary>
    /// Check whether a target transform is in the mentioned set.
    /// </summary>
    /// <param name="trans">The target transform.</param>
    public bool Contains(Transform trans)
    {
        // Membership uses the Transform reference, so the set must list the exact target objects
        // that CheckPosition returns.
        return m_setElements.Contains(trans);
    }
}
