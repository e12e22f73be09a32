/*
 * Relays energy through a colour-shifting junction in the pipe network. An incoming colour is
 * moved one step on and pushed into each connected pipe, while grey-out, flag-reset and lock
 * requests pass through unchanged. m_checkedThisTurn is the visited marker shared with pipes and
 * switch points: ForwardEnergy or Deactivate sets it and Uncheck clears it, so each wave visits
 * this changer once.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnergyChanger : MonoBehaviour
{
    [SerializeField]
    private List<EnergyPipe> m_connectedPipes;

    private bool m_checkedThisTurn = false;
    private bool m_locked = false;

   public void ForwardEnergy(EnergyColor inputColor)
    {
        if (m_checkedThisTurn)
        {
            return;
        }
        else
        {
            m_checkedThisTurn = true;
            foreach (EnergyPipe pipe in m_connectedPipes)
            {
                if (pipe != null)
                {
                    // Shifts the colour by one enum step with wrap-around; for example, value 3
                    // becomes (3+1)%4 = 0.
                    pipe.Activate((EnergyColor)(((int)inputColor + 1)%4));
                }
            }
        }
    }

   public void Uncheck()
   {
       if (!m_checkedThisTurn)
       {
           return;
       }
       else
       {
           // Clearing the mark before recursing stops a loop that leads back here from recursing
           // again.
           m_checkedThisTurn = false;
           foreach (EnergyPipe pipe in m_connectedPipes)
           {
               if (pipe != null)
               {
                   pipe.Uncheck();
               }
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
           m_checkedThisTurn = true;
           foreach (EnergyPipe pipe in m_connectedPipes)
           {
               if (pipe != null)
               {
                   pipe.Deactivate();
               }
           }
       }
   }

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
        }
    }
}
