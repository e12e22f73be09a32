/*
 * Holds an Inspector-set cursor, exposed read-only through TargetCursor.
 */
using UnityEngine;

public class ChangeCursorScript : MonoBehaviour
{
    [SerializeField] private Cursors m_TargetCursor;

    public Cursors TargetCursor
    {
        get { return m_TargetCursor; }
    }

}
