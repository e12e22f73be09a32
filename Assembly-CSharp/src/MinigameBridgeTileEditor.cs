/*
 * An edit-time preview for a bridge tile. In the editor it lights the side markers that each cable
 * joins, tints both ends of connection i with the i-th list color, and turns the tile to its
 * initial rotation. In play mode Awake only hides every preview.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class MinigameBridgeTileEditor : MonoBehaviour
{
    void Awake()
    {
        if (!Application.isPlaying)
        {
            m_tile = GetComponent<MinigameBridgeTile>();
            Init();
            return;
        }

        foreach (GameObject preview in m_previews)
        {
            if (preview.activeInHierarchy)
            {
                preview.SetActive(false);
            }
        }
    }

    private void Init()
    {
        foreach (GameObject preview in m_previews)
        {
            if (preview.activeInHierarchy)
            {
                preview.SetActive(false);
            }
        }

        for (int i = 0; i < m_tile.CableConnections.Count; i++)
        {
            if (m_tile.CableConnections[i].x > 0f &&
                m_tile.CableConnections[i].x <= 6f &&
                m_tile.CableConnections[i].y > 0f &&
                m_tile.CableConnections[i].y <= 6f &&
                !Application.isPlaying)
            {
                // The marker index is the end number minus one, so the ends 1 to 6 map to previews
                // 0 to 5.
                m_previews[(int)m_tile.CableConnections[i].x - 1].SetActive(true);
                m_previews[(int)m_tile.CableConnections[i].y - 1].SetActive(true);

                // The color is chosen by connection index from m_colorList, which holds four
                // colors.
                m_previews[(int)m_tile.CableConnections[i].x - 1].GetComponentInChildren<UISprite>().color = m_colorList[i];
                m_previews[(int)m_tile.CableConnections[i].y - 1].GetComponentInChildren<UISprite>().color = m_colorList[i];
            }
        }

        Vector3 angleNew = Vector3.zero;
        // Position 1 gives 30 degrees and position 2 gives -30, stepping 60 degrees per position.
        angleNew.z = (m_tile.InitialPosition - 1) * -60 + 30;
        transform.eulerAngles = angleNew;
    }

    private List<Color32> m_colorList = new List<Color32>
        {
            Color.blue,
            Color.green,
            Color.red,
            Color.cyan
        }
    ;

    [SerializeField]
    private List<GameObject> m_previews;

    private MinigameBridgeTile m_tile;
}
