/*
 * Paintable segment of the hacking puzzle and the main step of its depth-first colour search. A
 * check passes only if the pipe holds the searched colour. It then succeeds if a directly
 * connected source matches, or else if a connected pipe or node continues the path. m_checked
 * marks the pipe only along the current path and is cleared on every return, so a loop cannot
 * recurse forever, yet the pipe can still be reached by another route.
 */
using UnityEngine;
using System.Collections.Generic;

public class HackingPipe : MonoBehaviour 
{
	[SerializeField]
	private List<HackingPipe> m_connectedPipes;
	
	[SerializeField]
	private List<HackingColorSource> m_connectedColorSources;

    [SerializeField]
    private List<HackingNode> m_connectedNodes;

    private UISprite m_pipeSprite;

    private Color m_currentColor = Color.white;

    public void Awake()
    {
        m_pipeSprite = this.GetComponent<UISprite>();
    }

    public void SetColor(Color newColor)
    {
        m_currentColor = newColor;
        m_pipeSprite.color = m_currentColor;
    }

    private bool m_checked = false;

    public bool SendCheck(Color inputColor)
    {
        if (m_checked)
            return false;

        Debug.Log("+ Pipe " + this.transform.parent.parent.gameObject.name + ": Sending Check");

        m_checked = true;
        if(m_currentColor != inputColor)
        {
            m_checked = false;
            return false;
        }
        else
        {
            // Direct sources are tried first, so the search ends as soon as a neighbouring source
            // of the same colour is found; the originating source refuses itself while it is
            // marked.
            foreach (HackingColorSource source in m_connectedColorSources)
            {
                if (source.CheckColor(inputColor))
                {
                    Debug.Log("+ Pipe " + this.transform.parent.parent.gameObject.name + ": Finished positive source check!");
                    m_checked = false;
                    return true;
                }
            }

            // Pipes are tried before nodes, and the first successful branch ends the search.
            foreach (HackingPipe pipe in m_connectedPipes)
            {
                if (pipe.SendCheck(inputColor))
                {
                    Debug.Log("+ Pipe " + this.transform.parent.parent.gameObject.name + ": Finished positive pipe check!");
                    m_checked = false;
                    return true;
                }
            }


            foreach (HackingNode node in m_connectedNodes)
            {
                if(node.SendCheck(inputColor))
                {
                    Debug.Log("+ Pipe " + this.transform.parent.parent.gameObject.name + ": Finished positive node check!");
                    m_checked = false;
                    return true;
                }
            }
        }
        m_checked = false;
        return false;
    }

}
