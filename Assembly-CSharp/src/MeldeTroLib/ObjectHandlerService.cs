using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace MeldeTroLib
{
    /// <summary>
    /// Groups the roots of loaded levels and popups, so that leaving one destroys the newest group.
    /// </summary>
    public class ObjectHandlerService
    {
        /// <summary>
        /// Stack of groups; the last entry is the newest.
        /// </summary>
        private readonly List<List<GameObject>> m_groups = new List<List<GameObject>>();

        /// <param name="joinNewestGroup">true: the object belongs to the newest group, false: it starts a new one</param>
        public void EnqueueObject(GameObject obj, int group, bool joinNewestGroup)
        {
            // Joining with no group present still creates one.
            if (!joinNewestGroup || m_groups.Count == 0)
            {
                m_groups.Add(new List<GameObject>());
            }
            m_groups[m_groups.Count - 1].Add(obj);
        }

        public void DequeueObjectGroup()
        {
            // An empty stack is a no-op.
            if (m_groups.Count == 0)
            {
                return;
            }
            foreach (GameObject obj in m_groups[m_groups.Count - 1])
            {
                // Unity destroys objects at the end of the frame, so they still exist for the rest
                // of this one.
                Object.Destroy(obj);
            }
            m_groups.RemoveAt(m_groups.Count - 1);
        }

        /// <summary>
        /// Orders the objects by name, numbers in names by their value.
        /// </summary>
        public void SortList(List<GameObject> list)
        {
            list.Sort((a, b) => string.CompareOrdinal(SortKey(a.name), SortKey(b.name)));
        }

        private static string SortKey(string name)
        {
            // Digit runs are padded to 10 places, so "Item_2" sorts before "Item_10". Longer runs
            // stay unpadded and compare as text. Ordinal comparison puts upper case before lower
            // case.
            return Regex.Replace(name, @"\d+", number => number.Value.PadLeft(10, '0'));
        }
    }
}
