/*
 * Collects a display's viewerships, with one entry per name, and uses head to mark the entry
 * currently shown. AddViewership merges by name alone, adding the incoming duration to an existing
 * entry. AdDisplay adds its default entry first, so index 0 is the one ChangeToDefaultViewership
 * selects. Add combines two sets into a new set, and ToString writes the entries as name>duration
 * pairs.
 */
using System.Collections.Generic;

namespace Torlara.Runtime.Display.Data
{
    internal class DisplayViewershipSet
    {
        List<DisplayViewership> viewerships;

        /// <summary>
        /// Index of the entry being shown; starts at 0.
        /// </summary>
        int head;

        internal DisplayViewershipSet()
        {
            viewerships = new List<DisplayViewership>();
            head = 0;
        }

        internal void AddViewership (DisplayViewership aViewership)
        {
            viewerships = viewerships ?? new List<DisplayViewership>();

            int index = IndexOf(aViewership);
            // For example, a set holding A at 3 s given A at 2 s keeps a single A at 5 s. A new
            // name stores the passed object itself.
            if (index == -1)
                viewerships.Add(aViewership);
            else
                viewerships[index].IncrementDuration(aViewership.Duration);
        }

        private int IndexOf(DisplayViewership aViewership)
        {
            for (int i = 0; i < viewerships.Count; i++)
            {
                if (viewerships[i].Name.Equals(aViewership.Name))
                    return i;
            }

            return -1;
        }

        internal void SetAsCurrentViewership (DisplayViewership viewership)
        {
            // On an empty set, or when no name matches, head stays where it was.
            if (viewerships == null || viewerships.Count == 0)
                return;

            for (int i = 0; i < viewerships.Count; i++)
            {
                if (viewerships[i].Name.Equals(viewership.Name))
                    head = i;
            }
        }

        internal void ChangeToDefaultViewership ()
        {
            head = 0;
        }

        internal DisplayViewership GetCurrentViewership()
        {
            // On an empty list the List indexer throws.
            return viewerships[head];
        }

        internal DisplayViewership[] GetAllViewerships()
        {
            // ToArray makes a new array, but its elements are the same viewership objects.
            return viewerships.ToArray();
        }

        internal int GetViewshipCount()
        {
            return GetAllViewerships().Length;
        }

        /// <summary>
        /// Builds a new set; neither input list is changed. When only one side has entries, those
        /// entries are copied as they are, and so are the entries that match none on the other side.
        /// </summary>
        internal DisplayViewershipSet Add(DisplayViewershipSet other)
        {
            DisplayViewershipSet addedViewerships = new DisplayViewershipSet ();
            DisplayViewership[] ownCopy = GetAllViewerships();
            DisplayViewership[] copy = other.GetAllViewerships();

            if (ownCopy.Length == 0 && copy.Length != 0)
            {
                // The new set holds the same viewership objects as the source list.
                for (int i = 0; i < copy.Length; i++)
                {
                    addedViewerships.AddViewership(copy[i]);
                }
            }
            else if (ownCopy.Length != 0 && copy.Length == 0)
            {
                for (int i = 0; i < ownCopy.Length; i++)
                {
                    addedViewerships.AddViewership(ownCopy[i]);
                }
            }
            else if (ownCopy.Length != 0 && copy.Length != 0)
            {
                // For example, own {X:2, Y:1} and other {X:3, Z:4}, all in the same slot, give X:5
                // from this loop, after which the loops below add Y:1 and Z:4.
                for (int i = 0; i < ownCopy.Length; i++)
                {
                    for (int j = 0; j < copy.Length; j++)
                    {
                        DisplayViewership viewership = ownCopy[i].Add(copy[j]);

                        if (viewership != null)
                            addedViewerships.AddViewership(viewership);
                    }
                }
                // Entries with no match on the other side are copied as they are.
                for (int i = 0; i < ownCopy.Length; i++)
                {
                    // IndexOf matches by name, so any entry already merged above is skipped here.
                    if (addedViewerships.IndexOf(ownCopy[i]) == -1)
                        addedViewerships.AddViewership(ownCopy[i]);
                }
                for (int j = 0; j < copy.Length; j++)
                {
                    if (addedViewerships.IndexOf(copy[j]) == -1)
                        addedViewerships.AddViewership(copy[j]);
                }
            }

            return addedViewerships;
        }

        /// <summary>
        /// Reads the first entry, the default when AdDisplay built the set, and throws on an empty
        /// set.
        /// </summary>
        internal int AdIndex { get { return viewerships[0].AdIndex; } }

        internal string ToString ()
        {
            string val = "";
            foreach (DisplayViewership viewership in viewerships)
                val = val + viewership.Name + ">" + viewership.Duration + ",";

            // Drops the trailing comma; an empty set returns "".
            if (val.Length > 0)
                val = val.Substring(0, val.Length - 1);

            return val;
        }
    }
}
