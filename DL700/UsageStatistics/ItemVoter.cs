/*
 * Counts how often each name is recorded, keeping one entry per name in a list that XmlSerializer
 * can store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace LORRIRIA.UsageStatistics
{
    public class ItemVote
    {
        [XmlAttribute("Name")]
        public String Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [XmlAttribute("Count")]
        public int Count
        {
            get { return _count; }
            set { _count = value; }
        }

        private String _name;
        private int _count;
    }

    /// <summary>
    /// Inherits List, so entries keep their insertion order and can also be added directly,
    /// bypassing the single-entry-per-name check.
    /// </summary>
    public class ItemVoter : List<ItemVote>
    {
        /// <summary>
        /// Linear search using exact, case-sensitive string equality: a known name has its count
        /// incremented, while a new name is appended with Count 1.
        /// </summary>
        public void AddOrUpdate(String item)
        {
            ItemVote vote = this.FirstOrDefault(a => a.Name == item);
            if (vote != null)
            {
                vote.Count++;
            }
            else
            {
                this.Add(new ItemVote() { Name = item, Count = 1 });
            }
        }
    }
}
