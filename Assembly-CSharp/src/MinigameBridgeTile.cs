/*
 * A tile with six side positions, numbered 1 to 6, that cables join in pairs; it turns in
 * 60-degree steps. Awake adds one entry to m_cables for each configured connection, using null
 * where no cable is drawn, so the two lists stay index-aligned for SendColor. Rotate advances
 * m_currentRotationIndex. SendColor uses that index to map each cable's local ends to current
 * positions, colors the cables that touch the input, and returns their far ends so the caller can
 * pass the color on. LockIn stops any further rotation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MinigameBridgeTile : MonoBehaviour
{
    public int SourcePosition
    {
        get
        {
            return m_sourceAtPosition;
        }
    }

    public int TargetAtPosition
    {
        get
        {
            return m_targetAtPosition;
        }
    }

    public Color SourceColor
    {
        get
        {
            return m_color;
        }
    }

    public List<Vector2> CableConnections
    {
        get
        {
            return m_cableConnections;
        }
    }

    public int InitialPosition
    {
        get
        {
            return m_initialPosition;
        }
    }

    public int CurrentPosition
    {
        get
        {
            return m_currentRotationIndex;
        }
    }

    private void Awake()
    {
        m_cables = new List<GameObject>();
        Init();
    }

    private void Init()
    {
        for (int i = 0; i < m_cableConnections.Count; i++)
        {
            // Only connections with both ends in 1 to 6 get a cable; anything else, such as (0,0),
            // adds a null placeholder so the indices stay aligned.
            if (m_cableConnections[i].x > 0f &&
                m_cableConnections[i].x <= 6f &&
                m_cableConnections[i].y > 0f &&
                m_cableConnections[i].y <= 6f)
            {
                this.InitCable(m_cableConnections[i].x, m_cableConnections[i].y);
            }
            else
            {
                m_cables.Add(null);
            }
        }

        this.MakeBlack();
        m_currentRotationIndex = m_initialPosition;
    }

    private void InitCable(float connA, float connB)
    {
        // The prefab is picked by how far apart the ends are around the six sides. Ends 1 or 5
        // apart are neighbours (prefab 0), 2 or 4 apart skip a side (prefab 1), and 3 apart lie
        // straight across (prefab 2). Equal ends give no cable.
        float differenz = connB - connA;
        if (differenz == 0f)
        {
            m_cables.Add(null);
            return;
        }


        GameObject cable = null;
        if (Mathf.Abs(differenz) == 1f || Mathf.Abs(differenz) == 5f)
        {
            cable = Instantiate(m_cablePrefabs[0], base.transform.position, Quaternion.identity) as GameObject;
        }
        else if (Mathf.Abs(differenz) == 2f || Mathf.Abs(differenz) == 4f)
        {
            cable = Instantiate(m_cablePrefabs[1], base.transform.position, Quaternion.identity) as GameObject;
        }
        else if (Mathf.Abs(differenz) == 3f)
        {
            cable = Instantiate(m_cablePrefabs[2], base.transform.position, Quaternion.identity) as GameObject;
        }

        // Each side is 60 degrees, so the prefab is turned to start at side connA; for example
        // connA 3 adds -120 to the tile's own Z angle.
        float rotationToTarget = 60f * (connA - 1f);
        cable.transform.Rotate(new Vector3(0f,0f,-rotationToTarget + base.transform.eulerAngles.z));

        if (cable != null)
        {
            cable.transform.parent = base.transform;
            m_cables.Add(cable);
        }
    }

    public void Rotate()
    {
        if (m_locked)
        {
            return;
        }
        DIContainer.AudioManager.PlaySound(AudioID.sfx_minigame_buttonclick05, "MinigameBridgeTile");
        Vector3 angleNew = base.gameObject.transform.eulerAngles;
        // The angle comes from the index before it is incremented, so index 1 gives -30 and index
        // 2 gives -90. The index then wraps from 6 back to 1.
        angleNew.z = -60 * m_currentRotationIndex + 30;
        base.gameObject.transform.eulerAngles = angleNew;

        m_currentRotationIndex++;
        if (m_currentRotationIndex > 6)
        {
            m_currentRotationIndex = 1;
        }
    }

    public List<int> SendColor(Color color, int inputPosition, out bool endReached)
    {
        // contains the endPositions of the current start of the color
        endReached = false;
        List<int> endPositions = new List<int>();

        // White clears every cable back to grey and reports no outputs.
        if (color == Color.white)
        {
            MakeBlack();
            return endPositions;
        }

        for (int i = 0; i < m_cables.Count; i++)
        {
            // Maps a local end to its current position as (index + end - 1) mod 6, with 0 read as
            // 6; for example index 3 and end 5 give 7 % 6 = 1.
            float StartPoint = (m_currentRotationIndex + m_cableConnections[i].x - 1f) % 6f;
            if (StartPoint == 0f)
            {
                StartPoint = 6f;
            }
            float EndPoint = (m_currentRotationIndex + m_cableConnections[i].y - 1f) % 6f;
            if (EndPoint == 0f)
            {
                EndPoint = 6f;
            }

            // Only sprites not already in this color are processed, so each cable is reported once
            // for a given color.
            if (StartPoint == inputPosition || EndPoint == inputPosition)
            {
                if (m_cables[i] != null)
                {
                    foreach (UISprite sprite in m_cables[i].GetComponentsInChildren<UISprite>())
                    {
                        if (sprite.color != color)
                        {
                            // save sending end point if it is not a full cable
                            int sendPosition = StartPoint == inputPosition ? (int)EndPoint : (int)StartPoint;
                            if (!endPositions.Contains(sendPosition))
                            {
                                endReached = (m_targetAtPosition == sendPosition && m_color == color) || endReached;
                                endPositions.Add(sendPosition);
                            }
                            sprite.color = color;
                        }
                    }
                }
            }
        }
        return endPositions;
    }

    private void MakeBlack()
    {
        for (int i = 0; i < m_cables.Count; i++)
        {
            if (m_cables[i] != null)
            {
                foreach (UISprite sprite in m_cables[i].GetComponentsInChildren<UISprite>())
                {
                    // Grey (0.6) is the unlit cable color.
                    sprite.color = new Color(0.6f, 0.6f, 0.6f);
                }
            }
        }
    }

    public void LockIn()
    {
        m_locked = true;
    }

    [SerializeField]
    private Color m_color;

    [SerializeField]
    private List<Vector2> m_cableConnections;

    [SerializeField]
    private List<GameObject> m_cablePrefabs;

    [SerializeField]
    private int m_sourceAtPosition = -1;

    [SerializeField]
    private int m_targetAtPosition = -1;

    [SerializeField]
    private int m_initialPosition = 1;

    /// <summary>
    /// Grid coordinates set by outside code; here they are used only by AsString.
    /// </summary>
    public int PosX {get; set;}

    public int PosY {get; set;}

    [HideInInspector]
    public bool HasSource;

    private List<GameObject> m_cables;

    /// <summary>
    /// The index runs from 1 to 6, and Init sets it from m_initialPosition.
    /// </summary>
    private int m_currentRotationIndex = 1;

    private bool m_locked;

    public string AsString()
    {
        return gameObject.name + " (" + PosX + "|" + PosY + ")";
    }
}
