/*
 * A pipe in the energy puzzle that takes part in four graph-wide waves: Activate paints it and
 * pushes the colour on, Deactivate greys it, Uncheck clears the visited flags and Lock spreads a
 * lock. Each wave uses m_checkedThisTurn as its visited marker so that cycles end. That is why the
 * start node clears the flags between Deactivate and Activate and again afterwards. Neighbouring
 * pipes receive the colour unchanged, switch points and changers pass on a shifted colour, and the
 * end node gets the resolved Unity colour.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnergyPipe : MonoBehaviour
{
    [SerializeField]
    private UISprite m_sprite;

    [SerializeField]
    private List<EnergyPipe> m_connectedPipes;

    [SerializeField]
    private List<EnergySwitchPoint> m_connectedSwitches;

    [SerializeField]
    private List<EnergyChanger> m_connectedEnergyChangers;

    [SerializeField]
    private EnergyEndNode m_endNode;

    [SerializeField]
    private bool m_checkedThisTurn = false;

    private bool m_locked = false;

    public void Activate(EnergyColor inputColor)
    {
        if (m_checkedThisTurn)
        {
            return;
        }
        else
        {
            // Marking before recursing keeps a loop of pipes from coming back here during the same
            // wave.
            m_checkedThisTurn = true;

            m_sprite.color = GetColor(inputColor);

            foreach (EnergyPipe pipe in m_connectedPipes)
            {
                if (pipe != null)
                {
                    pipe.Activate(inputColor);
                }
            }
            // Unlike the pipe list, switch and changer entries are not null-checked, so these
            // lists must hold no empty slots.
            foreach (EnergySwitchPoint switchPoint in m_connectedSwitches)
            {
                switchPoint.ForwardEnergy(inputColor);
            }
            foreach (EnergyChanger changer in m_connectedEnergyChangers)
            {
                changer.ForwardEnergy(inputColor);
            }
            // If several pipes feed the end node, the last one reached in a wave sets its colour.
            if (m_endNode != null)
            {
                m_endNode.ReceiveEnergy(GetColor(inputColor));
            }
        }
    }

    public void Deactivate()
    {
        if (m_checkedThisTurn)
        {
            return;
        }
        else
        {
            // A pipe with no sprite is still marked but returns before greying its neighbours, so
            // the grey-out wave stops at it.
            m_checkedThisTurn = true;
            if(m_sprite == null)
            {
                return;
            }
            // Light grey (0.8, 0.8, 0.8) is the unpowered look, the same value the end node uses.
            m_sprite.color = new Color(0.8f, 0.8f, 0.8f);
            foreach (EnergyPipe pipe in m_connectedPipes)
            {
                if (pipe != null)
                {
                    pipe.Deactivate();
                }
            }
            foreach (EnergySwitchPoint switchPoint in m_connectedSwitches)
            {
                switchPoint.Deactivate();
            }
            foreach (EnergyChanger changer in m_connectedEnergyChangers)
            {
                changer.Deactivate();
            }
            if(m_endNode != null)
            {
                m_endNode.Deactivate();
            }
        }
    }

    /// <summary>
    /// Maps the four energy colours to Unity colours; any other value falls back to white.
    /// </summary>
    public Color GetColor(EnergyColor customColor)
    {
        switch (customColor)
        {
            case EnergyColor.Yellow:
            {
                return Color.yellow;
            }

            case EnergyColor.Green:
            {
                return Color.green;
            }

            case EnergyColor.Blue:
            {
                return Color.blue;
            }

            case EnergyColor.Red:
            {
                return Color.red;
            }

            default:
            {
                return Color.white;
            }
        }
    }

    /// <summary>
    /// Stops at anything already unmarked, so the reset walks only the marked region and ends on
    /// cycles.
    /// </summary>
    public void Uncheck()
    {
        if (!m_checkedThisTurn)
        {
            return;
        }
        else
        {
            m_checkedThisTurn = false;
            foreach (EnergyPipe pipe in m_connectedPipes)
            {
                if (pipe != null)
                {
                    pipe.Uncheck();
                }
            }
            foreach (EnergySwitchPoint switchPoint in m_connectedSwitches)
            {
                switchPoint.Uncheck();
            }
            foreach (EnergyChanger changer in m_connectedEnergyChangers)
            {
                changer.Uncheck();
            }
        }
    }

    /// <summary>
    /// m_locked only guards this recursion; Activate and Deactivate do not read it.
    /// </summary>
    public void Lock()
    {
        if (m_locked)
        {
            return;
        }
        else
        {
            m_locked = true;

            foreach (EnergyPipe pipe in m_connectedPipes)
            {
                if (pipe != null)
                {
                    pipe.Lock();
                }
            }
            foreach (EnergySwitchPoint switchPoint in m_connectedSwitches)
            {
                switchPoint.Lock();
            }
            foreach (EnergyChanger changer in m_connectedEnergyChangers)
            {
                changer.Lock();
            }
        }
    }
}
