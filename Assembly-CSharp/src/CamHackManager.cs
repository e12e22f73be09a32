using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Colour-path puzzle. Each source must link through cells of its colour to another source of that
/// colour.
/// </summary>
public class CamHackManager : MonoBehaviour
{
	// Use this for initialization
	void Awake()
	{
		m_gridElements = new List<List<GameObject>>();
		m_sources = new List<Vector2>();

		List<GameObject> rows = new List<GameObject>();
		// Rows are children of the grid folder's first child. Cells are children of each row's
		// first child. After sorting, [i][j] is row i, cell j.
		foreach (Transform row in m_gridFolder.transform.GetChild(0).transform)
		{
			rows.Add(row.gameObject);
		}
		DIContainer.ObjectHandler.SortList(rows);
		foreach (GameObject row in rows)
		{
			List<GameObject> element = new List<GameObject>();
			foreach (Transform cell in row.transform.GetChild(0).transform)
			{
				element.Add(cell.gameObject);
			}
			DIContainer.ObjectHandler.SortList(element);
			this.m_gridElements.Add(element);
		}
	}

	void OnEnable()
	{
		m_sources.Clear();
		m_inputEnabled = false;
		float durationPictureAppears = 2f;
		List<Color32> sourceColor = new List<Color32>();
		for (int i = 0; i < this.m_gridElements.Count; i++)
		{
			for (int j = 0; j < this.m_gridElements[i].Count; j++)
			{
				CamHackGridElement element = this.m_gridElements[i][j].GetComponent<CamHackGridElement>();
				// Only the first source of each colour is recorded. The other source of that
				// colour is the path's target.
				if (element.ElementType == CamHackElementType.Source && !sourceColor.Contains(element.ElementColor))
				{
					sourceColor.Add(element.ElementColor);
					m_sources.Add(new Vector2(i, j));
				}

				// Cells appear in snake order. Example with 4 rows of 5 cells: the row share is
				// 2/4 = 0.5. Cell j=2 gives 2/5*0.5 = 0.2. Even rows reverse this to 0.5-0.2 =
				// 0.3. Adding i/4*2 (0 for i=0) passes 2-0.3 = 1.7. All rows are assumed as long
				// as row 0.
				float delay = (float)j / (float)this.m_gridElements[0].Count * (durationPictureAppears / this.m_gridElements.Count);
				if (i % 2 == 0)
				{
					delay = durationPictureAppears / this.m_gridElements.Count - delay;
				}
				delay += (float)i / (float)this.m_gridElements.Count * durationPictureAppears;
				element.MoveElementIn(durationPictureAppears - delay);
			}
		}

		this.m_circuitDone = new List<bool>();
		for (int i = 0; i < m_circuitCloser.Count; i++)
		{
			// There must be a closer for every source colour, because CheckColors indexes closers
			// and m_circuitDone by source.
			m_circuitCloser[i].SetActive(i < m_sources.Count);

			if (i < m_sources.Count)
			{
				m_circuitCloser[i].GetComponent<Animation>().Play("Curcuit_Open");
				this.m_circuitDone.Add(false);

				foreach (UISprite sprite in m_circuitCloser[i].GetComponentsInChildren<UISprite>())
				{
					sprite.color = m_gridElements[(int)m_sources[i].x][(int)m_sources[i].y].GetComponent<CamHackGridElement>().ElementColor;
				}
			}
		}
		this.m_currentColorHint.color = Color.white;

		StartCoroutine(this.EnableInput());
	}

	private IEnumerator EnableInput()
	{
		// Matches durationPictureAppears, so input opens once the cells are in.
		yield return new WaitForSeconds(2f);
		this.m_inputEnabled = true;
	}

	// Update is called once per frame
	public void Update()
	{
		// The held button, not the click, lets a drag paint several cells.
		if (this.m_inputEnabled && Input.GetMouseButton(0))
		{
			GameObject obj;
			if (DIContainer.RayCaster.GetGameObjectAtMouse(out obj))
			{
				CamHackGridElement element = obj.GetComponent<CamHackGridElement>();
				if (element != null)
				{
					switch (element.ElementType)
					{
					case CamHackElementType.Empty:
						// Repainting only on a change keeps CheckColors from running on every held
						// frame.
						if (!element.ElementColor.Equals(this.m_currentColor))
						{
							element.SetColor(this.m_currentColor);
							this.CheckColors();
						}
						break;
					case CamHackElementType.Source:
						this.m_currentColor = element.ElementColor;
						this.m_currentColorHint.color = this.m_currentColor;
						break;
					}
				}
			}
		}
	}

	private void CheckColors()
	{
		bool finished = true;
		int counter = 0;
		foreach (Vector2 source in this.m_sources)
		{
			Color32 sourceColor = this.m_gridElements[(int)source.x][(int)source.y].GetComponent<CamHackGridElement>().ElementColor;
			// Visited flags are reset for each source, so each colour search starts fresh.
			this.m_checkedElements = new bool[this.m_gridElements.Count, this.m_gridElements[0].Count];
			if (!this.CheckElement(source, sourceColor, true))
			{
				finished = false;
				// Sounds and animations play only when a circuit changes between open and closed.
				if (m_circuitDone[counter])
				{
					this.m_circuitDone[counter] = false;
					this.m_circuitCloser[counter].GetComponent<Animation>().Play("Curcuit_Open");
					DIContainer.AudioManager.PlaySound(AudioID.sfx_hackingsounds02, "CamHackManager");
				}
			}
			else if (!this.m_circuitDone[counter])
			{
				this.m_circuitDone[counter] = true;
				this.m_circuitCloser[counter].GetComponent<Animation>().Play("Curcuit_Close");
				DIContainer.AudioManager.PlaySound(AudioID.sfx_hackingsounds02_v2, "CamHackManager");
			}

			++counter;
		}

		if (finished)
		{
			// FinishLevel turns input off before its first yield, so no later paint can start it
			// again.
			StartCoroutine(this.FinishLevel());
		}
	}

	private IEnumerator FinishLevel()
	{
        DIContainer.AudioManager.PlaySound(AudioID.sfx_minigame_powernoise02, "CamHackManager");
		m_inputEnabled = false;
		yield return new WaitForSeconds(1f);
        DIContainer.AudioManager.PlaySound(AudioID.sfx_smashglass, "CamHackManager");

		foreach (List<GameObject> rows in this.m_gridElements)
		{
			foreach (GameObject element in rows)
			{
				element.GetComponent<CamHackGridElement>().RemoveElement();
			}
		}

		yield return new WaitForSeconds(1f);
		// This class never sets it back to false, not even in OnEnable.
		this.Finished = true;

	}

	/// <summary>
	/// Depth-first search. A same-coloured empty cell continues the path. A same-coloured source
	/// ends it with success. Blockers and other colours fail.
	/// </summary>
	private bool CheckElement(Vector2 element, Color sourceColor, bool isSource)
	{
		if (!isSource)
		{
			CamHackGridElement elementComponent = this.m_gridElements[(int)element.x][(int)element.y].GetComponent<CamHackGridElement>();
			switch (elementComponent.ElementType)
			{
			case CamHackElementType.Empty:
				if (elementComponent.ElementColor != sourceColor)
				{
					return false;
				}
				break;
			case CamHackElementType.Source:
				if (elementComponent.ElementColor == sourceColor)
				{
					return true;
				}
				return false;
			case CamHackElementType.Blocker:
			default:
				return false;
			}
		}

		// Cells are marked before recursing so loops terminate. Recursion depth can reach the
		// number of cells.
		m_checkedElements[(int)element.x, (int)element.y] = true;
		foreach (Vector2 neighbour in this.GetNeighbours(element))
		{
			if (this.CheckElement(neighbour, sourceColor, false))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// x is the row index and y is the cell index. The order added here is the search order.
	/// </summary>
	private List<Vector2> GetNeighbours(Vector2 origin)
	{
		List<Vector2> neighbours = new List<Vector2>();

		// check left
		if (origin.x > 0f &&
			!m_checkedElements[(int)(origin.x) - 1, (int)(origin.y)])
		{
			neighbours.Add(new Vector2(origin.x - 1f, origin.y));
		}

		// check up
		if (origin.y > 0f &&
			!m_checkedElements[(int)(origin.x), (int)(origin.y) - 1])
		{
			neighbours.Add(new Vector2(origin.x, origin.y - 1f));
		}

		// check right
		if (origin.x < this.m_gridElements.Count - 1 &&
			!m_checkedElements[(int)(origin.x) + 1, (int)(origin.y)])
		{
			neighbours.Add(new Vector2(origin.x + 1f, origin.y));
		}

		// check down
		if (origin.y < this.m_gridElements[0].Count - 1 &&
			!m_checkedElements[(int)(origin.x), (int)(origin.y) + 1])
		{
			neighbours.Add(new Vector2(origin.x, origin.y + 1f));
		}

		return neighbours;
	}

	/// <summary>
	/// Works only while active and after Awake has built the grid. Empty cells return to white and
	/// closed circuits reopen. The chosen colour is kept.
	/// </summary>
	public void Reset()
	{
		if (!this.gameObject.activeInHierarchy)
		{
			return;
		}

		if (this.m_gridElements == null)
		{
			return;
		}

		for (int i = 0; i < this.m_gridElements.Count; i++)
		{
			for (int j = 0; j < this.m_gridElements[i].Count; j++)
			{
				CamHackGridElement element = this.m_gridElements[i][j].GetComponent<CamHackGridElement>();
				if (element.ElementType == CamHackElementType.Empty)
				{
					element.SetColor(Color.white);
				}
			}
		}

		for (int i = 0; i < this.m_circuitDone.Count; i++)
		{
			if (m_circuitDone[i])
			{
				this.m_circuitCloser[i].GetComponent<Animation>().Play("Curcuit_Open");
			}
			this.m_circuitDone[i] = false;
		}
	}

	[SerializeField]
	private GameObject m_gridFolder;
	[SerializeField]
	private UISprite m_currentColorHint;
	[SerializeField]
	private List<GameObject> m_circuitCloser;



	private List<List<GameObject>> m_gridElements;
	private List<Vector2> m_sources;
	private List<bool> m_circuitDone;

	private Color32 m_currentColor = Color.white;

	private bool[,] m_checkedElements;

	[HideInInspector]
	public bool Finished;
	private bool m_inputEnabled;
}
