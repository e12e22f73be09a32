/*
 * Paintable junction of the hacking puzzle that passes a colour search on to its connected pipes.
 * SendCheck succeeds only when the node holds the searched colour and one of its pipes reaches a
 * matching source. m_checked marks the node only while its own search runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class HackingNode : MonoBehaviour
{
    [SerializeField]
    private List<HackingPipe> m_connectedPipes;

    private Color m_currentColor = Color.white;

    private UISprite m_nodeSprite;

    private bool m_checked = false;

    public void Awake()
    {
        m_nodeSprite = this.GetComponent<UISprite>();
    }

    public void SetColor(Color newColor)
    {
        m_currentColor = newColor;
        // Awake must have cached the sprite before the first call.
        m_nodeSprite.color = m_currentColor;
    }

    public bool SendCheck(Color inputColor)
    {
        if (m_checked)
            return false;

        Debug.Log(" Node " + this.transform.parent.parent.gameObject.name + ": Sending Check");

        m_checked = true;
        // A mismatch clears the mark before returning, so later searches can pass through this
        // node.
        if(m_currentColor != inputColor)
        {
            m_checked = false;
            return false;
        }
        else
        {
            foreach (HackingPipe pipe in m_connectedPipes)
            {
                if (pipe.SendCheck(inputColor))
                {
                    Debug.Log(" Node " + this.transform.parent.parent.gameObject.name + ": Finished positive source check!");
                    m_checked = false;
                    return true;
                }
            }
        }
        m_checked = false;
        return false;
    }
}
