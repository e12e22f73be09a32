/*
 * Coloured endpoint of the hacking puzzle. SendColorCheck asks whether a painted path from this
 * source reaches another source of the same colour, and CheckColor answers that question at the
 * far end. While its own search runs, m_checked makes this source refuse to match itself, so a
 * path that loops back to it doesn't count.
 */
using UnityEngine;
using System.Collections.Generic;

public class HackingColorSource : MonoBehaviour 
{
    [SerializeField]
    private List<HackingPipe> m_connectedPipes;

    [SerializeField]
    private Color m_color;

    public Color SourceColor
    {
        get
        {
            return m_color;
        }
    }

    private bool m_checked = false;

    public bool SendColorCheck()
    {
        // This log line needs the source to sit two levels below another object, as do the logs in
        // pipes and nodes.
        Debug.Log("++ Source " + this.transform.parent.parent.gameObject.name +": Sending Check with " + m_color);

        m_checked = true;
        foreach(HackingPipe pipe in m_connectedPipes)
        {
            if(pipe.SendCheck(m_color))
            {
                Debug.Log("++ Source " + this.transform.parent.parent.gameObject.name + ": Finished positive check!");
                m_checked = false;
                return true;
            }
        }
        Debug.Log("++ Source " + this.transform.parent.parent.gameObject.name + ": Finished negative check!");
        m_checked = false;
        return false;
    }

	public bool CheckColor(Color input)
	{
	    if(m_checked)
	    {
	        return false;
	    }
	    Debug.Log(" >> my color: " + m_color + ", input: " + input);
		return input == m_color;
	}
}
