/*
 * Draws an IMGUI debug menu that a toggle in the top-right corner opens and closes. The menu has
 * tabs to restart the game or reset the current profile, switch language, start any dialog, jump
 * to any location, grant chapter-completion states and items, and set or clear achievements. OnGUI
 * rebuilds every button on each call from the open flags, and each tab button calls CloseOthers
 * before setting its own flag, so at most one tab is open at a time. Awake gathers the per-chapter
 * Inspector lists into two parallel lists indexed by chapter, which FinishChapter reads. Progress
 * changes go through the model of the shared MONController, and item grants go through AddItem.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CheatMenu : MonoBehaviour
{
    /// <summary>
    /// Fetched from MONController.Instance in Awake; every model read and write in this class goes
    /// through it.
    /// </summary>
    private MONController m_controller;

    [SerializeField]
    private List<GameState> m_ch1_FinishStates;
    [SerializeField]
    private List<int> m_ch1_FinishItems;

    [SerializeField]
    private List<GameState> m_ch2_FinishStates;
    [SerializeField]
    private List<int> m_ch2_FinishItems;

    [SerializeField]
    private List<GameState> m_ch3_FinishStates;
    [SerializeField]
    private List<int> m_ch3_FinishItems;

    [SerializeField]
    private List<GameState> m_ch4_FinishStates;
    [SerializeField]
    private List<int> m_ch4_FinishItems;

    [SerializeField]
    private List<GameState> m_ch5_FinishStates;
    [SerializeField]
    private List<int> m_ch5_FinishItems;

    [SerializeField]
    private List<GameState> m_ch6_FinishStates;
    [SerializeField]
    private List<int> m_ch6_FinishItems;

    /// <summary>
    /// m_menuOpen shows or hides the whole menu, and the other flags pick the open tab. Closing the
    /// menu with Open/Close leaves the tab flag set, so that tab reappears when the menu is
    /// reopened.
    /// </summary>
    private bool m_menuOpen = false;
    private bool m_miscOpen = false;
    private bool m_dialogsOpen = false;
    private bool m_chaptersOpen = false;
    private bool m_gotoOpen = false;
    private bool m_achievementsOpen = false;

    /// <summary>
    /// Awake replaces these defaults with screen-relative sizes, and every button rect is laid out
    /// in multiples of them.
    /// </summary>
    private int m_buttonWidth = 100;
    private int m_buttonHeight = 20;

    /// <summary>
    /// Page index for the locations whose names start with 'C' in the GoTo tab, with 22 per page;
    /// Previous and Next change it.
    /// </summary>
    private int m_cOffset = 0;

    [SerializeField]
    private BoxCollider m_menuCollider;
    [SerializeField]
    private UISprite m_overlay;

    /// <summary>
    /// Parallel lists indexed 0..5 by chapter, filled in Awake in chapter order.
    /// </summary>
    private List<List<GameState>> m_finishStates;
    private List<List<int>> m_finishItems;

    public void Awake()
    {
        // For safety, always destroy
        Destroy(gameObject);

        // For a 1920x1080 screen this gives buttons 192 wide and 37 high, since 37.8 is truncated
        // by the int cast.
        m_buttonWidth = (int)(Screen.width * 0.1f);
        m_buttonHeight = (int)(Screen.height * 0.035f);

        m_controller = MONController.Instance;
        m_menuCollider.enabled = false;
        m_overlay.enabled = false;
        m_finishStates = new List<List<GameState>>();
        m_finishItems = new List<List<int>>();
        // The order of these adds sets the chapter index, so changing it would make FinishChapter
        // grant the wrong chapter's data.
        m_finishStates.Add(m_ch1_FinishStates);
        m_finishItems.Add(m_ch1_FinishItems);
        m_finishStates.Add(m_ch2_FinishStates);
        m_finishItems.Add(m_ch2_FinishItems);
        m_finishStates.Add(m_ch3_FinishStates);
        m_finishItems.Add(m_ch3_FinishItems);
        m_finishStates.Add(m_ch4_FinishStates);
        m_finishItems.Add(m_ch4_FinishItems);
        m_finishStates.Add(m_ch5_FinishStates);
        m_finishItems.Add(m_ch5_FinishItems);
        m_finishStates.Add(m_ch6_FinishStates);
        m_finishItems.Add(m_ch6_FinishItems);
    }

    public void OnGUI()
    {
        // The toggle is drawn on every call, even while the menu is closed.
        if (GUI.Button(new Rect(Screen.width - m_buttonWidth, 0, m_buttonWidth, m_buttonHeight),
            "Open/Close"))
        {
            m_menuOpen = !m_menuOpen;
        }

        // Assigned on every call so the collider and the overlay always follow the flag.
        m_menuCollider.enabled = m_menuOpen;
        m_overlay.enabled = m_menuOpen;

        if (m_menuOpen)
        {
            // Tab headers sit in row 0 at x = m_buttonWidth times 1 (General), 2 (Dialogs), 3
            // (Chapters), 4 (GoTo) and 5 (Achievements).
            if(GUI.Button(new Rect(m_buttonWidth, 0, m_buttonWidth, m_buttonHeight),
                                        "General"))
            {
                CloseOthers();
                m_miscOpen = true;
            }

            if (m_miscOpen)
            {
                if (GUI.Button(new Rect(m_buttonWidth, m_buttonHeight, m_buttonWidth * 2, m_buttonHeight),
                "Restart Game"))
                {
                    Application.LoadLevel("Root");
                }

                // The reset buttons appear only when a model exists and the profile is not "none".
                // They use rows 3 and 4, which leaves row 2 empty.
                if (m_controller.Model != null && m_controller.Model.CurrentProfile != "none")
                {
                    if (GUI.Button(
                        new Rect(m_buttonWidth, m_buttonHeight * 3, m_buttonWidth * 2, m_buttonHeight),
                        "Reset " + m_controller.Model.CurrentProfile + " settings"))
                    {
                        ResetSettings();
                        m_menuOpen = false;
                    }

                    if (GUI.Button(
                        new Rect(m_buttonWidth, m_buttonHeight * 4, m_buttonWidth * 2, m_buttonHeight),
                        "Reset " + m_controller.Model.CurrentProfile + " savegame"))
                    {
                        ResetModel();
                        m_menuOpen = false;
                    }
                }

                if (GUI.Button(new Rect(m_buttonWidth, m_buttonHeight * 9, m_buttonWidth * 2, m_buttonHeight),
                "Language: DE"))
                {
                    // Loca is reinitialised only when the language actually changes, but the menu
                    // closes either way.
                    if (LocaInitializer.InitedLanguage != Languages.German)
                        LocaInitializer.InitLoca(Languages.German, true);

                    CloseOthers();
                    m_menuOpen = false;
                }

                if (GUI.Button(new Rect(m_buttonWidth, m_buttonHeight * 10, m_buttonWidth * 2, m_buttonHeight),
                "Language: EN"))
                {
                    if (LocaInitializer.InitedLanguage != Languages.English)
                        LocaInitializer.InitLoca(Languages.English, true);

                    CloseOthers();
                    m_menuOpen = false;
                }
            }

            if (GUI.Button(new Rect(m_buttonWidth * 2, 0, m_buttonWidth, m_buttonHeight),
                                "Test Dialogs"))
            {
                CloseOthers();
                m_dialogsOpen = true;
            }

            if (m_dialogsOpen)
            {
                // i counts only drawn buttons, because None is skipped, so the grid has no gaps.
                // Each column holds 24 buttons and is three button widths wide. For example, i =
                // 30 lands in column 1 at x = 3 * m_buttonWidth and in row 6, at y =
                // m_buttonHeight * 8.
                int i = 0;
                foreach (DialogID dlg in System.Enum.GetValues(typeof(DialogID)))
                {
                    if (dlg == DialogID.None)
                        continue;

                    if (GUI.Button(
                        new Rect(
                            m_buttonWidth * (i / 24) * 3,
                            m_buttonHeight + m_buttonHeight * (1 + (i % 24)),
                            m_buttonWidth * 3,
                            m_buttonHeight
                        ),
                        ">> " + dlg))
                    {
                        m_controller.StartDialog(dlg);
                        m_menuOpen = false;
                        CloseOthers();
                    }

                    i++;
                }
            }


            if (GUI.Button(new Rect(m_buttonWidth * 4, 0, m_buttonWidth, m_buttonHeight),
                                                "GoTo"))
            {
                CloseOthers();
                m_gotoOpen = true;
            }

            if (GUI.Button(new Rect(m_buttonWidth * 5, 0, m_buttonWidth, m_buttonHeight),
                                                "Achievements"))
            {
                CloseOthers();
                m_achievementsOpen = true;
            }

            if(m_gotoOpen)
            {
                // 'C' locations are paged 22 at a time in column 0, while 'M' and 'W' locations
                // each get their own unpaged column.
                int cCountPerSection = 22;
                int cCounter = 0;
                int mCounter = 0;
                int wCounter = 0;
                int itemOffset = 0;
                int section = 0;
                foreach (Location l in System.Enum.GetValues(typeof(Location)))
                {
                    // Locations are grouped by the first character of their enum name; None and
                    // Tablet are never listed.
                    if (l == Location.None || l == Location.Tablet)
                        continue;

                    if (l.ToString()[0] == 'C')
                    {
                        itemOffset = cCounter % cCountPerSection;
                        // 'C' locations outside the current page get section -1 and are skipped,
                        // but cCounter still counts them, so after the loop it holds the total
                        // number of 'C' locations. With m_cOffset 1, the 23rd 'C' location
                        // (cCounter 22) gets itemOffset 0 and section 0.
                        section = cCounter / cCountPerSection == m_cOffset ? 0 : -1;
                        cCounter++;
                    }
                    else if (l.ToString()[0] == 'M')
                    {
                        itemOffset = mCounter;
                        section = 1;
                        mCounter++;
                    }
                    else if (l.ToString()[0] == 'W')
                    {
                        itemOffset = wCounter;
                        section = 2;
                        wCounter++;
                    }


                    if (section == -1)
                        continue;

                    // Column x is section * 2.5 * m_buttonWidth, so 'C' sits at 0, 'M' at 2.5
                    // widths and 'W' at 5 widths; rows start at three button heights.
                    if (GUI.Button(
                        new Rect(
                            m_buttonWidth * section * 2.5f,
                            m_buttonHeight * 3 + m_buttonHeight * itemOffset,
                            m_buttonWidth * 2.5f,
                            m_buttonHeight
                        ), ">> " + l))
                    {
						// The current object group is dequeued before the location change is
						// requested.
						DIContainer.ObjectHandler.DequeueObjectGroup();
                        m_controller.ChangeLocation(l, true);
                        m_menuOpen = false;
                        CloseOthers();
                    }
                }

                if (m_cOffset != 0)
                {
                    if (GUI.Button(
                        new Rect(0, m_buttonHeight * 2, m_buttonWidth * 2, m_buttonHeight),
                        "<< Previous"))
                    {
                        m_cOffset--;
                    }
                }

                // Next appears only while locations remain past this page. With 30 'C' locations,
                // page 0 shows it because 22 < 30, and page 1 hides it because 44 is not < 30.
                if ((m_cOffset + 1) * cCountPerSection < cCounter)
                {
                    if (GUI.Button(
                        new Rect(0, m_buttonHeight * 25, m_buttonWidth * 2, m_buttonHeight),
                        "Next >>"))
                    {
                        m_cOffset++;
                    }
                }

                // This button is drawn only while the GoTo tab is open.
                if (GUI.Button(new Rect(m_buttonWidth * 6, 0, m_buttonWidth * 2, m_buttonHeight),
                                                "Fetch Location Items"))
                {
                    FetchLocationItems();
                    CloseOthers();
                    m_menuOpen = false;
                }
            }

            if (GUI.Button(new Rect(m_buttonWidth * 3, 0, m_buttonWidth, m_buttonHeight),
                                "Chapters"))
            {
                CloseOthers();
                m_chaptersOpen = true;
            }

            if (m_chaptersOpen)
            {
                for(int i = 0; i < 6; i++)
                {
                    if (GUI.Button(new Rect(m_buttonWidth * 3, m_buttonHeight * (2 + i), m_buttonWidth * 2, m_buttonHeight),
                    "Finish Chapter " + (i + 1)))
                    {
                        // "Finish Chapter n" finishes every chapter from 1 through n in order. For
                        // example, "Finish Chapter 3" calls FinishChapter(0), FinishChapter(1) and
                        // FinishChapter(2).
                        for(int j = 0; j <= i; j++)
                        {
                            FinishChapter(j);
                        }

                        CloseOthers();
                        m_menuOpen = false;
                    }
                }
            }

            if(m_achievementsOpen)
            {
                for(int i = 0; i < 15; i++)
                {
                    // The 15 buttons form three columns of five: x steps by one button width from
                    // 3 widths, and y is in fixed pixels, 100 plus 50 per row. The index is cast
                    // straight to MonAchievementIds, so "Set Achieve 1" sends value 0.
                    if(GUI.Button(new Rect(m_buttonWidth * 3 + (i/5) * m_buttonWidth, 100 + (i%5)*50, m_buttonWidth, 50), "Set Achieve " + (i+1) + "" ) )
                    {
                        DIContainerSocial.GetAchievementManager().TrackAchievement((MonAchievementIds)i);
                    }
                }

                if (GUI.Button(new Rect(m_buttonWidth * 4, 450, m_buttonWidth, 50), "Clear All" ))
                {
                    DIContainerSocial.GetAchievementManager().ClearAllAchievements();
                }
            }
        }
    }

    /// <summary>
    /// Activates three fixed states whatever the location, then grants the items listed for the
    /// current location. Locations with an empty case only receive those states.
    /// </summary>
    private void FetchLocationItems()
    {
        m_controller.Model.SetStateActive(30030);
        m_controller.Model.SetStateActive(30180);
        m_controller.Model.SetStateActive(20018);
        switch (m_controller.Model.CurrentLocation)
        {
            case Location.None:
                break;
            case Location.Tablet:
                break;
            case Location.C1a_L1a_Outside_Night:
                break;
            case Location.C1b_L2a_EntranceHall_Night:
                break;
            case Location.C2a_L1c_Outside_Day:
                break;
            case Location.C2b_L2b_EntranceHall_Day:
                break;
            case Location.C2c_L3a_ConstructionSite:
                break;
            case Location.C2d_L4a_AdlersLab:
                break;
            case Location.C2e_L2c_EntranceHall_Day:
                break;
            case Location.C2f_L4b_AdlersLab:
                break;
            case Location.C2g_L5a_Bedroom_Day:
                break;
            case Location.C2h_L1d_Outside_Day:
                break;
            case Location.C2i_L3b_ConstructionSite:
                AddItem(9);
                break;
            case Location.C2k_L5b_Bedroom_Night:
                break;
            case Location.C2l_L6a_Kitchen:
                AddItem(4);
                AddItem(8);
                AddItem(15);
                AddItem(2002);
                break;
            case Location.C3a_L1ef_Outside_Day:
                AddItem(43);
                break;
            case Location.C3b_L4cd_AdlersLab:
                AddItem(39);
                break;
            case Location.C3d_L7ab_Office_Day:
                AddItem(40);
                AddItem(44);
                AddItem(14);
                AddItem(19);
                AddItem(2002);
                AddItem(12);
                AddItem(13);
                break;
            case Location.C3f_L3c_ConstructionSite:
                AddItem(44);
                break;
            case Location.C3g_L2d_EntranceHall_Day:
                AddItem(44);
                AddItem(49);
                break;
            case Location.C3j_L8a_SingersRoom:
                AddItem(47);
                AddItem(22);
                AddItem(2002);
                AddItem(12);
                AddItem(50);
                AddItem(13);
                AddItem(46);

                break;
            case Location.C3k_L9a_ThroneRoom:
                // Grants the twelve consecutive IDs from 1121 through 1132.
                for (int i = 1121; i < 1133; i++)
                {
                    AddItem(i);
                }
                AddItem(59);
                AddItem(60);
                AddItem(61);
                AddItem(48);
                AddItem(54);
                AddItem(52);
                AddItem(13);
                AddItem(46);
                AddItem(56);
                break;
            case Location.C4a_L9b_ThroneRoom:
                AddItem(61);
                AddItem(2002);
                AddItem(12);
                AddItem(50);
                AddItem(55);
                break;
            case Location.C4b_L10ab_MarienBridge:
                AddItem(62);
                AddItem(57);
                AddItem(58);
                AddItem(70);
                break;
            case Location.C4c_L11a_Forest:
                AddItem(63);
                AddItem(65);
                break;
            case Location.C4d_L4e_AdlersLab:
                AddItem(53);
                break;
            case Location.C4f_L12ab_FlowstoneCave:
                AddItem(69);
                AddItem(64);
                AddItem(67);
                AddItem(36);
                AddItem(19);
                AddItem(35);
                AddItem(71);
                AddItem(72);
                break;
            case Location.C4g_L13ab_SwingBridge:
                AddItem(19);
                break;
            case Location.C4j_L7b_Office:
                AddItem(75);
                AddItem(44);
                break;
            case Location.C5d_L13cf_SwingBridge:
                AddItem(76);
                AddItem(83);
                AddItem(81);
                break;
            case Location.C5e_L14a_Studio:
                AddItem(30);
                AddItem(84);
                break;
            case Location.C5g_L15a_Theater:
                AddItem(79);
                break;
            case Location.C5h_L16a_Grailchamber:
                AddItem(74);
                AddItem(82);
                AddItem(87);
                AddItem(73);
                AddItem(86);
                AddItem(88);
                break;
            case Location.C6e_L17a_Catacombs:
                AddItem(34);
                AddItem(78);
                break;
            case Location.C6f_L18a_Workroom:
                AddItem(30);
                AddItem(94);
                break;
            case Location.C6g_L19a_Grave:
                AddItem(97);
                AddItem(98);
                AddItem(93);
                break;
            case Location.M1a_C1c_L1b_Lockpick:
                break;
            case Location.M2a_C2c_L3a_Shredder:
                break;
            case Location.M3a_C2d_L4a_Scanner_RockSample:
                break;
            case Location.M4a_C2i_L3b_CombinationLock:
                break;
            case Location.M5a_C2j_L5b_Zodiac:
                AddItem(2);
                AddItem(3);
                break;
            case Location.M6a_C3b_L4c_HackingTheCam:
                break;
            case Location.M3b_C3e_L4d_Scanner_Letter:
                break;
            case Location.M6b_C3h_L7b_HackingTheCam2:
                break;
            case Location.M5b_C3j_L8a_Zodiac:
                break;
            case Location.W4_C2l_L6a_KitchenCabinet:
                break;
            case Location.W1_C1b_L2a_Drawer:
                break;
            case Location.W2_C2d_L4a_AdlersDesktop:
                break;
            case Location.W3_C2g_L5a_Commode:
                break;
            case Location.W5_C3d_L7a_BookCase:
                break;
            case Location.W6_C3j_L8a_BehindCurtain:
                break;
            case Location.W7_C3k_L9a_Chest:
                break;
            case Location.W8_C4c_L11a_Cleft:
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// chapterID is the 0-based index into the lists built in Awake, while the log shows the
    /// 1-based number. Each state is activated by its StateID first, then each item is granted
    /// through AddItem.
    /// </summary>
    private void FinishChapter(int chapterID)
    {
        Debug.Log("Finishing chapter " + (chapterID + 1));
        foreach (GameState g in m_finishStates[chapterID])
        {
            m_controller.Model.SetStateActive(g.StateID);
        }

        foreach (int v in m_finishItems[chapterID])
        {
            AddItem(v);
        }

    }

    /// <summary>
    /// The item ID is also used as a state ID. If that state is inactive, it is activated and the
    /// item is added. If it is already active, the item is added again only when the model does not
    /// report it as consumed.
    /// </summary>
    private void AddItem(int itemID)
    {
        if(!m_controller.Model.StateActive(itemID))
        {
            m_controller.Model.SetStateActive(itemID);
            m_controller.Model.AddItem(itemID);
        }
        else
        {
            if(!m_controller.Model.IsConsumed(itemID))
            {
                m_controller.Model.AddItem(itemID);
            }
        }
    }

    /// <summary>
    /// Clears the current profile's stored preferences, then reloads the Root scene as Restart Game
    /// does.
    /// </summary>
    private void ResetSettings()
    {
        DIContainer.PlayerPrefs.ResetCurrentProfile();
        Application.LoadLevel("Root");
    }

    /// <summary>
    /// Resets the model, passing true, then reloads the Root scene.
    /// </summary>
    private void ResetModel()
    {
        m_controller.Model.ResetModel(true);
        Application.LoadLevel("Root");
    }

    /// <summary>
    /// Clears every tab flag but leaves m_menuOpen untouched; each caller decides separately
    /// whether to close the menu.
    /// </summary>
    private void CloseOthers()
    {
        m_miscOpen = false;
        m_dialogsOpen = false;
        m_gotoOpen = false;
        m_chaptersOpen = false;
        m_achievementsOpen = false;
    }
}
