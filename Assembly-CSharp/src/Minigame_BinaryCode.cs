/*
 * Four toggle buttons form a 4-bit number that the player checks against a list of required codes,
 * in order. A match fills that code's bar and a share of the master bar at output sprite index 3,
 * then moves on to the next code. A mismatch drains the bars, animates the active buttons back and
 * starts over from the first code. After the last code, the check button is hidden.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BinaryButton : MonoBehaviour {
	[SerializeField]
	private UILabel m_label;
	
	[HideInInspector]
	public bool IsActive;

	public void Awake() {
		Refresh();
	}

	private void Refresh() {
		if(m_label != null) {
			m_label.text = IsActive ? "1" : "0";
		}
	}

	public void ChangeState() {
		// Active buttons get the reverse play direction and inactive ones get forward.
		IsActive = !IsActive;

		if(IsActive) {
			this.GetComponent<UIPlayAnimation>().playDirection = AnimationOrTween.Direction.Reverse;
		} else {
			this.GetComponent<UIPlayAnimation>().playDirection = AnimationOrTween.Direction.Forward;
		}

		Refresh();
	}

	public void ResetButton() {
		// Only buttons that are on are animated back.
		if(!IsActive) {
			return;
		}
		this.GetComponent<UIPlayAnimation>().playDirection = AnimationOrTween.Direction.Forward;
		this.GetComponent<UIPlayAnimation>().Play(false);
		Refresh();
	}
}

public class Minigame_BinaryCode : MonoBehaviour {
	[SerializeField]
	private List<BinaryButton> m_binaryButtons;
	[SerializeField]
	private List<int> m_requiredCodes;
	[SerializeField]
	private List<UISprite> m_outputSprites;

	private int m_currentCodeIndex = 0;
	private MONController m_controller;

	[SerializeField]
	private GameObject m_checkButton;

	public void Awake() {
		m_controller = MONController.Instance;

		foreach(UISprite sprite in m_outputSprites) {
			sprite.fillAmount = 0;
		}
	}

	public void CheckCode() {
		//Check the button's value
		if(GetButtonsDecimalValue() == m_requiredCodes[m_currentCodeIndex]) {
			//If correct Code, jump to the next code
			JumpToNextCode();
		} else {
			//If wrong, reset the minigame
			ResetMinigame();
		}
	}

	private int GetButtonsDecimalValue() {
		int decimalValue = 0;
		for(int i = 0; i < 4; i++) {
			// Button i adds 2^i, so buttons 1, 2 and 3 switched on give 2+4+8 = 14.
			decimalValue += (int)Mathf.Pow(2,i)*(m_binaryButtons[i].IsActive ? 1 : 0);
		}
		return decimalValue;
	}

	private void JumpToNextCode() {
		// Fills the bar of the code just solved, before the index advances.
		StartCoroutine(Fill(m_currentCodeIndex, true));

		m_currentCodeIndex++;
		// At this point the index equals the list count, so a further CheckCode would read past
		// the end of m_requiredCodes.
		if(m_currentCodeIndex >= m_requiredCodes.Count) {
			//All codes found
			Debug.Log("All codes found.");
			if(m_controller)
				m_controller.GameMenuScript.ShowToasterMessage("Minigame solved!");
			ResetButtons();
			m_checkButton.SetActive(false);
		}
	}

	private void ResetMinigame() {
		m_currentCodeIndex = 0;
		ResetButtons();
		StartCoroutine(Fill(0, false));

		Debug.Log("Wrong code, minigame reset!");
		if(m_controller) {
			m_controller.GameMenuScript.ShowToasterMessage("Wrong Code! Try again!\n (hint 14,2,5)");
		}
	}

	private void ResetButtons() {
		foreach(BinaryButton button in m_binaryButtons) {
			button.ResetButton();
		}
	}

	private IEnumerator Fill(int index, bool fillUp) {		
		// Captured once, so the drain scales the master bar from where it stood when the drain
		// began.
		float masterFillAmount = m_outputSprites[3].fillAmount;
		float duration = fillUp ? 1 : 0.25f;
		float timer = 0;
		while(timer != duration) {
			timer += Time.deltaTime;
			if(timer > duration) {
				timer = duration;
			}
			float t = (timer/duration);
			if(!fillUp) {
				t = 1-t;
			}

			if(fillUp) {
				m_outputSprites[index].fillAmount = t;
				// Example: index 1 moves the master bar from 0.334 to 0.668 over one second.
				m_outputSprites[3].fillAmount = 0.334f*index+0.334f*t;
			} else {
				for(int i = 0; i < 3; i++) {
					// Bars that are already empty stay untouched; the others fall together from 1
					// to 0 over 0.25 seconds.
					if(m_outputSprites[i].fillAmount > 0) {
						m_outputSprites[i].fillAmount = t;
					}
				}
				m_outputSprites[3].fillAmount = t*masterFillAmount;
			}
			yield return null;
		}
	}
}
