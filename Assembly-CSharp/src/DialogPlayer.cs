using System.Collections.Generic;
using MeldeTroLib.Text;
using UnityEngine;

/// <summary>
/// Root of the DialogSystem level: shows and speaks the lines of MONController.CurrentDialog, the next one on a click,
/// and at the end continues the game with the first hide state of the dialog's trigger.
/// </summary>
public class DialogPlayer : MonoBehaviour
{
    [SerializeField]
    private UILabel m_textLabel;

    private MONController m_controller;
    private List<string> m_lines;
    private int m_currentLine;

    private void Awake()
    {
        m_controller = MONController.Instance;
        DIContainer.ObjectHandler.EnqueueObject(gameObject, 0, false);
        m_lines = m_controller.Model.Dialogs[m_controller.CurrentDialog];
        ShowLine(0);
    }

    private void Update()
    {
        if (!Input.GetMouseButtonDown(0))
        {
            return;
        }
        // A click shows the next line, and a click on the last line ends the dialog.
        if (m_currentLine + 1 < m_lines.Count)
        {
            ShowLine(m_currentLine + 1);
            return;
        }
        // Disabled first so later clicks cannot call ContinueAfterDialog again.
        enabled = false;
        DIContainer.AudioManager.StopDialogText();
        int resultingState = 0;
        // If several triggers match, the last one found wins, and with none the state stays 0. A
        // matching trigger needs at least one hide state.
        foreach (DialogTrigger trigger in FindObjectsOfType(typeof(DialogTrigger)))
        {
            if (trigger.Dialog == m_controller.CurrentDialog)
            {
                resultingState = trigger.HideStates[0];
            }
        }
        m_controller.ContinueAfterDialog(resultingState);
    }

    private void ShowLine(int line)
    {
        m_currentLine = line;
        m_textLabel.text = LocaHelper.Tr(m_lines[line], "." + m_lines[line]);
        DIContainer.AudioManager.PlaySpeechText(m_lines[line]);
    }
}
