/*
 * A five-digit combination lock minigame. A ten-number wheel turns forward by three or backward by
 * two per move, and each move costs one turn from a limited budget. The current number is stored
 * into whichever of the five band slots is selected. Every action is ignored once the lock is
 * solved or while MoveWheel runs, because m_isBusy is set before the coroutine starts and cleared
 * when it ends. Setting a number checks the slots against m_wantedNumbers; on a full match the
 * labels turn green and ShowFinish is called.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class MinigameCombinationLockManager : MinigameManager
{
    // Use this for initialization
    void Awake()
    {
        this.Initialize();
        // Keeps the label's base color so RefreshTurnCounter can restore it and reuse its alpha.
        this.m_color = this.m_turnCounterLabel.color;
        // -36 degrees is the rest angle for number 0, the same target MoveWheel(0) uses.
        this.m_wheel.transform.eulerAngles = new Vector3(0, 0, -36);
        foreach (Transform number in this.m_wheelNumbersFolder.transform)
        {
            number.eulerAngles = Vector3.zero;
        }

        // Runs while m_isBusy is still false, then leaves it true until the reset spin finishes.
        this.ResetMinigame();
    }

    private void Start()
    {
        if (m_controller != null)
        {
            m_controller.GameMenuScript.ShowBackButton(this.ExitMinigame);
            m_controller.GameMenuScript.ShowMinigameUI(SkipMinigame);
        }
    }

    public void TurnForward()
    {
        if (this.m_solved || this.m_isBusy || this.m_turnCount == 0)
        {
            return;
        }
        DIContainer.AudioManager.PlaySound(AudioID.sfx_minigame_exchangemetal_v3, "CombinationLockManager");

        this.m_isBusy = true;
        this.m_turnCount--;
        this.RefreshTurnCounter();
        // Forward subtracts 3 and wraps negatives; from 1, (1 - 3) % 10 = -2, which becomes 8.
        this.m_currentNumber = (this.m_currentNumber - this.m_forwardCount) % 10;
        if (this.m_currentNumber < 0)
        {
            this.m_currentNumber = 10 + this.m_currentNumber;
        }

        // Each number is 36 degrees (360 / 10), and the wheel turns by that many degrees per step.
        StartCoroutine(MoveWheel(-36 * this.m_forwardCount));
    }

    public void TurnBackward()
    {
        if (this.m_solved || this.m_isBusy || this.m_turnCount == 0)
        {
            return;
        }
        DIContainer.AudioManager.PlaySound(AudioID.sfx_minigame_exchangemetal_v3, "CombinationLockManager");

        this.m_isBusy = true;
        this.m_turnCount--;
        this.RefreshTurnCounter();
        // Backward adds 2 and wraps at 10; from 9 it gives 1.
        this.m_currentNumber = (this.m_currentNumber + this.m_backwardCount) % 10;

        StartCoroutine(MoveWheel(36 * this.m_backwardCount));
    }

    private IEnumerator MoveWheel(int angle)
    {
        float duration = 1f;
        float timer = 0f;
        Vector3 wheelRotationOrigin = this.m_wheel.transform.eulerAngles;
        Vector3 wheelRotationTarget;
        // An angle of 0 means a reset, so the target is the absolute rest angle rather than an
        // offset.
        if (angle == 0)
        {
            wheelRotationTarget = new Vector3(0f, 0f, -36f);
        }
        else
        {
            wheelRotationTarget = new Vector3(wheelRotationOrigin.x, wheelRotationOrigin.y, wheelRotationOrigin.z);
            wheelRotationTarget.z = wheelRotationTarget.z + angle;
        }
        while (timer != duration)
        {
            timer += Time.deltaTime;
            if (timer > duration)
            {
                timer = duration;
            }

            // Linear interpolation over one second; the numbers are zeroed each frame so they stay
            // upright while their parent spins.
            this.m_wheel.transform.eulerAngles = Vector3.Lerp(wheelRotationOrigin, wheelRotationTarget, timer / duration);
            foreach (Transform element in this.m_wheelNumbersFolder.transform)
            {
                element.eulerAngles = Vector3.zero;
            }

            yield return null;
        }
        this.m_isBusy = false;
    }

    public void SetNumbersForward()
    {
        if (this.m_solved || this.m_isBusy)
        {
            return;
        }

        // The band position ranges over 0 to 4, one per slot, and the click plays only when the
        // position actually moves.
        if (this.m_bandPosition > 0)
        {
            DIContainer.AudioManager.PlaySound(AudioID.sfx_minigame_feedbackclick02, "CombinationLockManager");
            this.m_bandPosition--;
        }
        this.RefreshBandPosition();
    }

    public void SetNumbersBackward()
    {
        if (this.m_solved || this.m_isBusy)
        {
            return;
        }

        if (this.m_bandPosition < 4)
        {
            DIContainer.AudioManager.PlaySound(AudioID.sfx_minigame_feedbackclick02, "CombinationLockManager");
            this.m_bandPosition++;
        }

        this.RefreshBandPosition();
    }

    private void RefreshBandPosition()
    {
        Vector3 bandPosition = this.m_bandFolder.transform.position;
        // The band slides 72 units left for each slot.
        bandPosition.x = -this.m_bandPosition * this.m_distance;
        this.m_bandFolder.transform.position = bandPosition;

        // Each arrow is hidden at its end of the band, so the player can't step past slot 0 or
        // slot 4.
        if (this.m_bandPosition == 4)
        {
            this.m_bandButtonRight.SetActive(false);
        }
        else
        {
            this.m_bandButtonRight.SetActive(true);
        }

        if (this.m_bandPosition == 0)
        {
            this.m_bandButtonLeft.SetActive(false);
        }
        else
        {
            this.m_bandButtonLeft.SetActive(true);
        }
    }

    private void RefreshTurnCounter()
    {
        // Clamped at zero, although the turn methods already refuse to run at zero.
        if (this.m_turnCount < 0)
        {
            this.m_turnCount = 0;
        }

        // With three or fewer turns left the counter turns red but keeps the original alpha.
        if (this.m_turnCount <= 3)
        {
            this.m_turnCounterLabel.color = Color.red;
            Color temp = this.m_turnCounterLabel.color;
            temp.a = this.m_color.a;
            this.m_turnCounterLabel.color = temp;
        }
        else
        {
            this.m_turnCounterLabel.color = this.m_color;
        }
        this.m_turnCounterLabel.text = string.Empty + this.m_turnCount;
    }

    public void SetNumber()
    {
        if (this.m_solved || this.m_isBusy)
        {
            return;
        }

        DIContainer.AudioManager.PlaySound(AudioID.sfx_minigame_buttonclick03, "CombinationLockManager");
        // Overwrites the selected slot; slots never set stay -1, so they can't match a wanted
        // digit from 0 to 9.
        this.m_setNumbers[this.m_bandPosition] = this.m_currentNumber;
        this.RefreshSetNumbers();
        this.CheckWinCondition();
    }

    private void CheckWinCondition()
    {
        bool won = true;
        // Compares only as many slots as m_wantedNumbers holds; a single mismatch ends the check.
        for (int i = 0; i < this.m_wantedNumbers.Count; i++)
        {
            if (this.m_wantedNumbers[i] != this.m_setNumbers[i])
            {
                won = false;
                break;
            }
        }

        if (won)
        {
            this.m_solved = true;
            foreach (UILabel label in this.m_bandLabels)
            {
                label.color = Color.green;
            }

            ShowFinish();
        }
    }

    private void RefreshSetNumbers()
    {
        this.m_bandLabels[this.m_bandPosition].text = string.Empty + this.m_setNumbers[this.m_bandPosition];
    }

    public void ResetMinigame()
    {
        if (this.m_solved || this.m_isBusy)
        {
            return;
        }
        DIContainer.AudioManager.PlaySound(AudioID.sfx_minigame_exchangemetal, "CombinationLockManager");

        this.m_isBusy = true;
        // -1 marks a slot as unset, and its label shows "x".
        this.m_setNumbers = new List<int>
        {
            -1,
            -1,
            -1,
            -1,
            -1
        };
        this.m_turnCount = m_maxTurns;
        this.RefreshTurnCounter();
        foreach (UILabel label in this.m_bandLabels)
        {
            label.text = "x";
        }

        this.m_bandPosition = 0;
        this.RefreshBandPosition();

        // The wheel spins back over a second while m_currentNumber is set to 0 at once.
        StartCoroutine(this.MoveWheel(0));

        this.m_currentNumber = 0;
    }
    [SerializeField]
    private List<int> m_wantedNumbers;
    [SerializeField]
    private GameObject m_wheel;

    [SerializeField]
    private GameObject m_wheelNumbersFolder;

    [SerializeField]
    private GameObject m_bandFolder;

    [SerializeField]
    private GameObject m_bandButtonLeft;

    [SerializeField]
    private GameObject m_bandButtonRight;


    [SerializeField]
    private List<UILabel> m_bandLabels;

    [SerializeField]
    private UILabel m_turnCounterLabel;

    [SerializeField]
    private int m_maxTurns = 10;

    private int m_turnCount;

    private int m_currentNumber;

    private int m_bandPosition;

    /// <summary>
    /// A backward turn moves two numbers and a forward turn three, so both directions are needed to
    /// reach every digit efficiently within the turn budget.
    /// </summary>
    private int m_backwardCount = 2;

    private int m_forwardCount = 3;

    /// <summary>
    /// The width of one band slot in world units.
    /// </summary>
    private float m_distance = 72f;

    private List<int> m_setNumbers;

    private bool m_solved;

    private bool m_isBusy;

    private Color m_color;
}
