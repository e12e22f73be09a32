/*
 * Source of the energy puzzle. On start it plays a sound and sends its configured colour into the
 * start pipe; SendLock freezes the network once it is solved.
 */
using UnityEngine;

public class EnergyStartNode : MonoBehaviour
{
    [SerializeField]
    private EnergyColor m_startColor;

    [SerializeField]
    private EnergyPipe m_startPipe;

    public Color DesiredColor
    {
        get
        {
            return GetColor();
        }
    }

    private bool m_locked = false;

    public void Start()
    {
        DIContainer.AudioManager.PlaySound(AudioID.sfx_minigame_powernoise01, "EnergyStartNode");
        SendEnergy();
    }

    public void SendEnergy()
    {
        if (m_locked)
        {
            return;
        }

        if (m_startPipe != null)
        {
            // Greys the whole network first so pipes that are no longer reached lose their old
            // colour, then clears the flags so Activate can visit them again. The final Uncheck
            // leaves the flags clear for the next call.
            m_startPipe.Deactivate();

            m_startPipe.Uncheck();
            m_startPipe.Activate(m_startColor);
            m_startPipe.Uncheck();
        }
    }

    public void SendLock()
    {
        if (m_locked)
        {
            return;
        }

        m_locked = true;

        if (m_startPipe != null)
        {
            m_startPipe.Lock();
        }
    }

    /// <summary>
    /// The desired colour is whatever the start pipe maps m_startColor to, so m_startPipe must be
    /// set before DesiredColor is read.
    /// </summary>
    public Color GetColor()
    {
        return m_startPipe.GetColor(m_startColor);
    }
}
