using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// m_lampStates is indexed by LampState values, and only the current state's object is active.
/// </summary>
public class MinigameBridgeLampManager : MonoBehaviour {
	[SerializeField]
	private List<GameObject> m_lampStates;

	private LampState m_currentState;

	public void SwitchTo(LampState lampState) {
		Debug.Log("SwitchTo : "+lampState);

		// The first call deactivates the entry for the default LampState value.
		m_lampStates[(int)m_currentState].SetActive(false);
		m_lampStates[(int)lampState].SetActive(true);

		//Play sound if lampstate changed and lamp isn't neutral
		if(lampState != LampState.Neutral && m_currentState != lampState) {
			DIContainer.AudioManager.PlaySound(AudioID.sfx_minigame_powernoise02, "MinigameBridgeLampManager");
		}

		m_currentState = lampState;
	}
}

/// <summary>
/// Sources push their colour across rotatable tiles; the game is solved when every source reaches
/// its target lamp.
/// </summary>
public class MinigameBridgeManager : MinigameManager {
	private List<MinigameBridgeTile> m_sources;
	[SerializeField]
	private GameObject m_gridFolder;
	[SerializeField]
	private List<MinigameBridgeLampManager> m_lamps;

	private List<List<GameObject>> m_gridElements;

	private bool m_finished;

	private void Awake () {
		Initialize();

		m_sources = new List<MinigameBridgeTile>();
		InitializeBoard();
	}

	private void Start () {
		if(m_controller != null) {
			m_controller.GameMenuScript.ShowBackButton(new MenuGame.SimpleMethod(ExitMinigame));
			m_controller.GameMenuScript.ShowMinigameUI(new MenuGame.SimpleMethod(SkipMinigame));
		}
		
		CheckState();
	}

	private void InitializeBoard() {
		m_gridElements = new List<List<GameObject>>();

		//Sort the columns
		List<GameObject> columns = new List<GameObject>();
		foreach(Transform child in m_gridFolder.transform) {
			columns.Add(child.gameObject);
		}
		DIContainer.ObjectHandler.SortList(columns);

		//Sort the tiles
		foreach(GameObject column in columns) {
			List<GameObject> newColumn = new List<GameObject>();
			foreach(Transform child in column.transform) {
				newColumn.Add(child.gameObject);

				// Every tile animation that ends reruns CheckState, so the board is checked after
				// each turn.
				child.GetComponent<UIPlayAnimation>().onFinished.Add(new EventDelegate(this, "CheckState"));

				MinigameBridgeTile tile = child.GetComponent<MinigameBridgeTile>();
				// Sources are collected in sorted row order, in hierarchy order within a row;
				// m_lamps[i] belongs to the i-th source, so m_lamps needs an entry for each
				// source.
				if(tile.SourcePosition >= 1 && tile.SourcePosition <= 6) {
					m_sources.Add(tile);
				}
			}

			DIContainer.ObjectHandler.SortList(newColumn);
			m_gridElements.Add(newColumn);
		}

		//Assign positions to tiles
		for(int y = 0; y < m_gridElements.Count; y++) {
			for(int x = 0; x < m_gridElements[y].Count; x++) {
				// PosY is the row index and PosX the index within the sorted row; GetOutputTile
				// relies on both.
				m_gridElements[y][x].GetComponent<MinigameBridgeTile>().PosY = y;
				m_gridElements[y][x].GetComponent<MinigameBridgeTile>().PosX = x;
			}
		}
	}

	private bool CheckBoard() {
		bool resultDummy;
		//Reset graphics to Color == White
		foreach(List<GameObject> row in m_gridElements) {
			foreach(GameObject tile in row) {
				// Everything is reset to grey first, so colours from the last check don't block
				// the new spread.
				tile.GetComponent<MinigameBridgeTile>().SendColor(Color.white, -1, out resultDummy);
			}
		}

		//Trigger color spread on all source tiles
		bool wellConnected = true;
		int i = 0;
		foreach(MinigameBridgeTile tile in m_sources) {
			//ColorTile() returns true if a way was found to the target lamp
			bool connectedEnd = ColorTile(tile.SourceColor, tile, tile.SourcePosition);
			
			//Switch the corresponding lamp on/off
			if(connectedEnd) {
				// Lamps 0 and 3 light green; the others light blue.
				m_lamps[i].SwitchTo(i == 0 || i == 3 ? LampState.GreenOn : LampState.BlueOn);
			} else {
				m_lamps[i].SwitchTo(LampState.Neutral);
			}
			
			// The board counts as solved only when every source reaches its target; every lamp is
			// still updated.
			wellConnected = connectedEnd && wellConnected;
			
			i++;
		}

		return wellConnected;
	}

	private bool ColorTile(Color color, MinigameBridgeTile tile, int inputPosition) {
		//The result is true if the lamp was connected,
		//false might occur at the end of a tile's branch
		bool endReached = false;
		List<int> colorables = tile.SendColor(color, inputPosition, out endReached);
		
		if(colorables.Count > 0) {
			foreach(int outputPosition in colorables) {
				//Get the input of the next tile by calculating the remainder of the output position + 3 (devided by 6)
				int nextInput = (outputPosition+3)%6;
				if(nextInput == 0) {
					nextInput = 6;
				}
				
				MinigameBridgeTile nextTarget = GetOutputTile(tile.PosX, tile.PosY, outputPosition);
				if(nextTarget != null) {
					// The recursion ends because SendColor returns only cables not yet in this
					// colour.
					bool result = ColorTile(color, nextTarget, nextInput);
					endReached = result || endReached;
				}
			}
		}
		return endReached;
	}

	private string AsString(MinigameBridgeTile tile) {
		return "Element '"+tile.gameObject.name+"', row '"+tile.transform.parent.gameObject.name+"' ";
	}

	/// <summary>
	/// Points 1 and 6 lead to the row above, 3 and 4 to the row below, 2 to the right and 5 to the
	/// left; at a grid edge the result is null.
	/// </summary>
	private MinigameBridgeTile GetOutputTile(int posX, int posY, int outputPosition) {
		int x = posX;
		int y = posY;
		
		//Check if the other tile is in the row below
		if(outputPosition == 3 || outputPosition == 4) {
			
			//Check bounds
			if(posY+1 >= m_gridElements.Count) {
				return null;
			}

			//Check if the row below has left or right alignment
			if(m_gridElements[posY].Count < m_gridElements[posY+1].Count) { //right
				if(outputPosition == 3) {
					x++;
				}
			} else { //left
				//Check for horizontal bounds
				if(posX == 0 && outputPosition == 4) {
					return null;
				}
				if(posX == m_gridElements[posY].Count-1 && outputPosition == 3) {
					return null;
				}

				if(outputPosition == 4) {
					x--;
				}
			}

			//Go to row below
			y++;

		} else if(outputPosition == 1 || outputPosition == 6) {
			//Check bounds
			if(posY == 0) {
				return null;
			}

			//Check if the row above has left or right alignment
			if(m_gridElements[posY].Count < m_gridElements[posY-1].Count) { //right
				if(outputPosition == 1) {
					x++;
				}
			} else { //left
				//Check for horizontal bounds
				if(posX == 0 && outputPosition == 6) {
					return null;
				}
				if(posX == m_gridElements[posY].Count-1 && outputPosition == 1) {
					return null;
				}

				if(outputPosition == 6) {
					x--;
				}
			}

			//Go to row above
			y--;

		} else {
			//Check horizontal bounds
			if(posX == 0 && outputPosition == 5) {
				return null;
			}
			if(posX == m_gridElements[posY].Count-1 && outputPosition == 2) {
				return null;
			}
			
			x += outputPosition == 2 ? 1 : -1;
		}

		return m_gridElements[y][x].GetComponent<MinigameBridgeTile>();
	}

	private void CheckState() {
		if(m_finished) {
			return;
		}
		// The board is recoloured on every check, even when it is not solved.
		m_finished = CheckBoard();

		if(m_finished) {
			foreach(List<GameObject> row in m_gridElements) {
				foreach(GameObject tile in row) {
					// Locked tiles ignore Rotate, so a solved board can't be changed.
					tile.GetComponent<MinigameBridgeTile>().LockIn();
				}
			}
			ShowFinish();
		}
	}

	public void Reset() {
		if(m_finished) {
			return;
		}
	}

	public void OnDestroy() {
		if(m_finished) {
			SkipMinigame();
		}
	}
}
