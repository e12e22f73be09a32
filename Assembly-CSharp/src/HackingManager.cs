/*
 * Drives the hacking puzzle. While the pointer is held, it reads the object under it: a source
 * sets the current colour, and a pipe or node is painted with it; then the board is checked. The
 * board is solved when every source finds a matching path. The manager then locks input, shows the
 * success text and activates the configured game state. Reset repaints pipes and nodes white and
 * unlocks input.
 */
using UnityEngine;
using System.Collections.Generic;

public class HackingManager : MonoBehaviour
{
    [SerializeField]
    private GameState m_setStateOnFinish;

    [SerializeField]
    private GameObject m_sourcesFolder;

    [SerializeField]
    private GameObject m_pipesFolder;

    [SerializeField]
    private GameObject m_nodesFolder;

    [SerializeField]
    private UISprite m_currentColorHint;

    [SerializeField]
    private UILabel m_hintLabel;

    private List<HackingColorSource> m_sources;

    private Color m_currentColor = Color.white;

    private bool m_locked;

    private MONController m_controller;

	public void Awake()
	{
        m_controller = MONController.Instance;
        // Sources are collected once here, so sources added under the folder later are never
        // checked.
        m_sources = new List<HackingColorSource>(m_sourcesFolder.GetComponentsInChildren<HackingColorSource>());
	}

	public void Update()
	{
	    if (m_locked)
	    {
	        return;
	    }

        GameObject touchedObject;

        // Polls every frame while the button is held, so dragging across several pipes paints each
        // one and reruns the check every frame.
        if (Input.GetMouseButton(0) && DIContainer.RayCaster.GetGameObjectAtMouse(out touchedObject))
        {
            if (touchedObject.GetComponent<HackingColorSource>() != null)
            {
                m_currentColor = touchedObject.GetComponent<HackingColorSource>().SourceColor;
                m_currentColorHint.color = m_currentColor;
            }
            else if (touchedObject.GetComponent<HackingPipe>() != null)
            {
                touchedObject.GetComponent<HackingPipe>().SetColor(m_currentColor);
            }
            else if (touchedObject.GetComponent<HackingNode>() != null)
            {
                touchedObject.GetComponent<HackingNode>().SetColor(m_currentColor);
            }

            this.CheckColors();
        }
	}

    private void CheckColors()
    {
        Debug.Log("++++ Check Colors!");
        // Starts true, so with no sources at all the first check counts as solved.
        bool hackDone = true;
        foreach (HackingColorSource source in m_sources)
        {
            // Each result overwrites the flag and the loop stops at the first failure, so the flag
            // ends true only if every source succeeded.
            hackDone = source.SendColorCheck();
            if (!hackDone)
            {
                break;
            }
        }

        if (hackDone)
        {
            m_locked = true;
            m_currentColorHint.enabled = false;
            m_hintLabel.text = "Erfolgreich gehackt!";
            Debug.Log("+++ Hack done!");

            if (m_controller != null)
            {
                // m_controller is null when no MONController existed at Awake; the puzzle still
                // locks, but no state is set.
                m_controller.Model.SetStateActive(m_setStateOnFinish.StateID);
            }
        }
        else
        {
            Debug.Log("+++ Hack not done yet!");
        }
    }

    public void Reset()
    {
        // m_currentColor is kept, so after a reset the player still paints with the last colour
        // picked.
        m_locked = false;

        foreach (HackingPipe pipe in m_pipesFolder.GetComponentsInChildren<HackingPipe>())
        {
            pipe.SetColor(Color.white);
        }

        foreach (HackingNode node in m_nodesFolder.GetComponentsInChildren<HackingNode>())
        {
            node.SetColor(Color.white);
        }

        m_currentColorHint.enabled = true;
        m_hintLabel.text = "Aktuelle Farbe >";
    }

}
