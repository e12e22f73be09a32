/*
 * Holds one profile's progress in a private SaveGame, which PersistanceService writes as JSON
 * after every change and loads when CurrentProfile is set. Combination and multi-use rules are
 * read from the Items text resource on construction. Dialog line keys are found lazily from the
 * loaded texts. OnItemContentChange reports (removed item, added item), with 0 meaning none, and
 * state id 0 never counts as a state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game state of the current profile: story states, inventory, item uses, location and read mails.
/// Every change is saved to the profile's savegame.
/// </summary>
public class Model
{
    private class SaveGame
    {
        public List<int> States = new List<int>();
        public List<int> Items = new List<int>();
        /// <summary>
        /// Holds only items used at least once; other items fall back to m_itemUses or a single
        /// use.
        /// </summary>
        public Dictionary<int, int> LeftItemUses = new Dictionary<int, int>();
        /// <summary>
        /// Where a new game, or a profile without a savegame, begins.
        /// </summary>
        public Location CurrentLocation = Location.C1a_L1a_Outside_Night;
        public int CurrentInventoryOffset;
        public List<int> ReadMails = new List<int>();
    }

    private string m_profile = "none";
    private SaveGame m_save = new SaveGame();
    private Dictionary<DialogID, List<string>> m_dialogs;

    // item rules from Resources/Items.txt: "a + b = result" combines two items, "item x uses" gives an item more than one use
    private readonly Dictionary<int, Dictionary<int, int>> m_combinations = new Dictionary<int, Dictionary<int, int>>();
    private readonly Dictionary<int, int> m_itemUses = new Dictionary<int, int>();

    public event Action<int, int> OnItemContentChange;

    public Model()
    {
        foreach (string line in ((TextAsset)Resources.Load("Items")).text.Split('\n'))
        {
            // Trim drops a trailing \r from Windows line ends. Example: "12 + 7 = 30" gives five
            // parts, and "5 x 3" gives item 5 three uses. Other lines, including empty ones, are
            // skipped, and a non-number in a matching line makes int.Parse throw.
            string[] parts = line.Trim().Split(' ');
            if (parts.Length == 5 && parts[1] == "+")
            {
                AddCombination(int.Parse(parts[0]), int.Parse(parts[2]), int.Parse(parts[4]));
                // Stored both ways so CombineIDs finds the result whatever order the two ids come
                // in.
                AddCombination(int.Parse(parts[2]), int.Parse(parts[0]), int.Parse(parts[4]));
            }
            else if (parts.Length == 3 && parts[1] == "x")
            {
                m_itemUses[int.Parse(parts[0])] = int.Parse(parts[2]);
            }
        }
    }

    /// <summary>
    /// Setting the profile loads its savegame; a profile without one starts a new game.
    /// </summary>
    public string CurrentProfile
    {
        get { return m_profile; }
        set
        {
            m_profile = value;
            // A missing file loads as null, so a new SaveGame starts; nothing is written before
            // the first change.
            m_save = DIContainer.PersistanceManager.Load<SaveGame>(SaveGameName) ?? new SaveGame();
        }
    }

    public Location CurrentLocation
    {
        get { return m_save.CurrentLocation; }
        set { m_save.CurrentLocation = value; Save(); }
    }

    public int CurrentInventoryOffset
    {
        get { return m_save.CurrentInventoryOffset; }
        set { m_save.CurrentInventoryOffset = value; Save(); }
    }

    public IEnumerable<int> CollectedItems
    {
        // Returns the live list itself, not a copy.
        get { return m_save.Items; }
    }

    /// <summary>
    /// The loca keys of each dialog's lines, D_&lt;dialog&gt;_&lt;n&gt;.
    /// </summary>
    public Dictionary<DialogID, List<string>> Dialogs
    {
        get
        {
            // Built on first use from the texts loaded at that moment and kept afterwards, even
            // across language changes.
            if (m_dialogs == null)
            {
                m_dialogs = new Dictionary<DialogID, List<string>>();
                foreach (DialogID dialog in Enum.GetValues(typeof(DialogID)))
                {
                    List<string> lines = new List<string>();
                    // Counts from 0 up to the first missing key. With D_d_0 and D_d_1 present but
                    // D_d_2 absent, dialog d gets two lines, and any later key is never seen.
                    while (DIContainer.LocaConfig.Texts.ContainsKey("D_" + dialog + "_" + lines.Count))
                    {
                        lines.Add("D_" + dialog + "_" + lines.Count);
                    }
                    if (lines.Count > 0)
                    {
                        m_dialogs.Add(dialog, lines);
                    }
                }
            }
            return m_dialogs;
        }
    }

    private string SaveGameName
    {
        get { return "savegame_" + m_profile; }
    }

    public bool StateActive(int stateID)
    {
        // An unset GameState field, whose id is 0, therefore checks as false.
        return stateID != 0 && m_save.States.Contains(stateID);
    }

    public void SetStateActive(int stateID)
    {
        // Setting 0, or setting an active state again, changes nothing and saves nothing.
        if (stateID != 0 && !m_save.States.Contains(stateID))
        {
            m_save.States.Add(stateID);
            Save();
        }
    }

    public void AddItem(int itemID)
    {
        // A duplicate add is ignored and raises no event.
        if (!m_save.Items.Contains(itemID))
        {
            m_save.Items.Add(itemID);
            Save();
            if (OnItemContentChange != null)
            {
                OnItemContentChange(0, itemID);
            }
        }
    }

    public void RemoveItem(int itemID)
    {
        if (m_save.Items.Remove(itemID))
        {
            Save();
            if (OnItemContentChange != null)
            {
                OnItemContentChange(itemID, 0);
            }
        }
    }

    public int CollectedItemCount()
    {
        return m_save.Items.Count;
    }

    public bool ContainsCollectedItem(int itemID)
    {
        return m_save.Items.Contains(itemID);
    }

    public bool CombineIDs(int itemID1, int itemID2, out int combiningResult)
    {
        combiningResult = 0;
        // Returns false with result 0 when either id has no rule.
        return m_combinations.ContainsKey(itemID1) && m_combinations[itemID1].TryGetValue(itemID2, out combiningResult);
    }

    public bool IsCombinable(int itemID)
    {
        return m_combinations.ContainsKey(itemID);
    }

    /// <summary>
    /// Uses the item once; false when it has no use left.
    /// </summary>
    public bool DecrementLeftItemUses(int itemID)
    {
        // Example: an item with "x 3" returns true three times, storing 2, 1 and 0, then returns
        // false.
        int left = LeftItemUses(itemID);
        if (left <= 0)
        {
            return false;
        }
        m_save.LeftItemUses[itemID] = left - 1;
        Save();
        return true;
    }

    public bool IsConsumed(int itemID)
    {
        // An item without a rule has one use, so it counts as consumed after its first use.
        return LeftItemUses(itemID) <= 0;
    }

    public bool IsEmailRead(int mailID)
    {
        return m_save.ReadMails.Contains(mailID);
    }

    public void SetEmailRead(int mailID)
    {
        if (!m_save.ReadMails.Contains(mailID))
        {
            m_save.ReadMails.Add(mailID);
            Save();
        }
    }

    /// <summary>
    /// Starts the current profile anew.
    /// </summary>
    public void ResetModel(bool deleteSavegame)
    {
        // The profile name stays, so later saves go to the same file.
        m_save = new SaveGame();
        if (deleteSavegame)
        {
            // Nothing is written now; the first change creates a fresh file.
            DIContainer.PersistanceManager.Delete(SaveGameName);
        }
        else
        {
            Save();
        }
    }

    private int LeftItemUses(int itemID)
    {
        int left;
        if (m_save.LeftItemUses.TryGetValue(itemID, out left))
        {
            return left;
        }
        // Checks the saved count first, then the Items rule, and otherwise gives one use.
        return m_itemUses.TryGetValue(itemID, out left) ? left : 1;
    }

    private void AddCombination(int itemID1, int itemID2, int result)
    {
        if (!m_combinations.ContainsKey(itemID1))
        {
            m_combinations.Add(itemID1, new Dictionary<int, int>());
        }
        m_combinations[itemID1][itemID2] = result;
    }

    private void Save()
    {
        DIContainer.PersistanceManager.Save(SaveGameName, m_save);
    }
}
