/*
 * A rotatable junction in the energy puzzle that holds up to four pipes but routes incoming energy
 * only into the one it currently faces. Awake turns the centre graphic to the configured
 * orientation and picks the matching pipe. Switch rotates a quarter step at a time, skips empty
 * sides and is refused once locked. Forwarded energy is shifted one colour step. Deactivate,
 * Uncheck and Lock reach all four pipes, so greying, flag reset and locking cover every branch
 * regardless of orientation.
 */
using UnityEngine;

public class EnergySwitchPoint : MonoBehaviour
{
    [SerializeField]
    private GameObject m_center;

    [SerializeField]
    private EnergyPipe m_topPipe;

    [SerializeField]
    private EnergyPipe m_bottomPipe;

    [SerializeField]
    private EnergyPipe m_leftPipe;

    [SerializeField]
    private EnergyPipe m_rightPipe;

    [SerializeField]
    private EnergySwitchDirection m_switchOrientation = EnergySwitchDirection.Left;

    private EnergyPipe m_currentPipe;

    private bool m_locked = false;

    [SerializeField]
    private bool m_checkedThisTurn = false;

    private bool m_isSetUp = true;

    public void Awake () 
	{
        // With no pipes at all the switch counts as not set up and Switch does nothing, which also
        // keeps Switch from recursing endlessly over four empty sides.
        if (m_topPipe == null && m_bottomPipe == null && m_leftPipe == null && m_rightPipe == null)
        {
            m_isSetUp = false;
        }
        else
        {
            // Each enum step equals 90 degrees in the negative direction about the view axis, so
            // the start angle is the enum value times -90.
            m_center.transform.Rotate(Vector3.forward, (int)m_switchOrientation * -90);

            // If the configured side has no pipe, m_currentPipe stays null and energy stops here
            // until the first Switch.
            switch(m_switchOrientation)
            {
                case EnergySwitchDirection.Left:
                {
                    m_currentPipe = m_leftPipe;
                    break;
                }
                case EnergySwitchDirection.Top:
                {
                    m_currentPipe = m_topPipe;
                    break;
                }
                case EnergySwitchDirection.Right:
                {
                    m_currentPipe = m_rightPipe;
                    break;
                }
                case EnergySwitchDirection.Bottom:
                {
                    m_currentPipe = m_bottomPipe;
                    break;
                }
                default:
                {
                    break;
                }
            }
        }
	}

   public void Switch()
   {
       if (!m_isSetUp || m_locked)
       {
           return;
       }

       // Advances to the next of four orientations with wrap-around (for example, 3 becomes 0) and
       // turns the graphic by the same quarter step.
       m_switchOrientation = (EnergySwitchDirection)(((int)m_switchOrientation + 1) % 4);
       m_center.transform.Rotate(Vector3.forward, -90);

       switch(m_switchOrientation)
       {
           case EnergySwitchDirection.Top:
               {
                   // An empty side is skipped by switching again. The graphic has already turned,
                   // so it stays in step with the orientation, and only the innermost call reaches
                   // the click sound. For example, if the next side is empty, one tap turns the
                   // graphic 180 degrees.
                   if (m_topPipe == null)
                   {
                       this.Switch();
                       return;
                   }
                   m_currentPipe = m_topPipe;
                   break;
               }
           case EnergySwitchDirection.Bottom:
               {
                   if (m_bottomPipe == null)
                   {
                       this.Switch();
                       return;
                   }
                   m_currentPipe = m_bottomPipe;
                   break;
               }
           case EnergySwitchDirection.Left:
               {
                   if (m_leftPipe == null)
                   {
                       this.Switch();
                       return;
                   }
                   m_currentPipe = m_leftPipe;
                   break;
               }
           case EnergySwitchDirection.Right:
               {
                   if (m_rightPipe == null)
                   {
                       this.Switch();
                       return;
                   }
                   m_currentPipe = m_rightPipe;
                   break;
               }
           default:
               {
                   break;
               }
       }
       // Switch only changes the route; it does not resend energy itself.
       DIContainer.AudioManager.PlaySound(AudioID.sfx_minigame_buttonclick04_v2, "EnergySwitchPoint");
   }

   public void ForwardEnergy(EnergyColor inputColor)
   {
       if (m_checkedThisTurn)
       {
           return;
       }
       else
       {
           m_checkedThisTurn = true;

           if (m_currentPipe != null)
           {
               // Only the faced pipe gets energy, one colour step on, so 3 becomes 0.
               m_currentPipe.Activate((EnergyColor)(((int)inputColor +1)%4));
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
           // All four sides are greyed, not only the faced one, so a branch lit before a switch
           // loses its colour.
           m_checkedThisTurn = true;
           if (m_leftPipe != null)
           {
               m_leftPipe.Deactivate();
           }
           if (m_topPipe != null)
           {
               m_topPipe.Deactivate();
           }
           if (m_bottomPipe != null)
           {
               m_bottomPipe.Deactivate();
           }
           if (m_rightPipe != null)
           {
               m_rightPipe.Deactivate();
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
           m_checkedThisTurn = false;
           if (m_leftPipe != null)
           {
               m_leftPipe.Uncheck();
           }
           if (m_topPipe != null)
           {
               m_topPipe.Uncheck();
           }
           if (m_bottomPipe != null)
           {
               m_bottomPipe.Uncheck();
           }
           if (m_rightPipe != null)
           {
               m_rightPipe.Uncheck();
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

           if (m_leftPipe != null)
           {
               m_leftPipe.Lock();
           }

           if (m_topPipe != null)
           {
               m_topPipe.Lock();
           }

           if (m_bottomPipe != null)
           {
               m_bottomPipe.Lock();
           }

           if (m_rightPipe != null)
           {
               m_rightPipe.Lock();
           }
       }
   }
}
