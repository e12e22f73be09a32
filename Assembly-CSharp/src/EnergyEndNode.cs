/*
 * Goal node of the energy puzzle, built on MinigameManager. On start it shows the back and skip
 * controls and tints its sprite with whatever colour arrives. Once that colour equals the start
 * node's desired colour, it locks the network and shows the finish.
 */
using UnityEngine;

public class EnergyEndNode : MinigameManager
{
    [SerializeField]
    private UISprite m_sprite;

    [SerializeField]
    private EnergyStartNode m_startNode;

    public void Awake()
    {
        Initialize();
    }

    private void Start()
    {
        if (m_controller != null)
        {
            m_controller.GameMenuScript.ShowBackButton(ExitMinigame);
            m_controller.GameMenuScript.ShowMinigameUI(SkipMinigame);
        }
    }

    public void ReceiveEnergy(Color energyColor)
    {
        if (m_sprite != null)
        {
            m_sprite.color = energyColor;
        }

        // m_startNode is read here without a null check, so a start node must be assigned.
        if (energyColor == m_startNode.DesiredColor)
        {
            this.LockInput();
            this.ShowFinish();
        }
    }

    public void Deactivate()
    {
        m_sprite.color = new Color(0.8f, 0.8f, 0.8f);
    }

    private void LockInput()
    {
        if (m_startNode != null)
        {
            m_startNode.SendLock();
        }
    }

}
