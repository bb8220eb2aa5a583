/*
 * A dated, headed set of schedules that are shown together and tagged with the kind of items they
 * hold.
 */
using System.Collections.Generic;

namespace TelneTra.DatabaseModels
{
    public class Group
    {
        /// <summary>
        /// Numbering starts at 1, so Extras is 2, AdminNotes is 3, and the default value 0 matches
        /// no member.
        /// </summary>
        public enum GroupType
        {
            Reservations = 1,
            Extras,
            AdminNotes
        }

        public List<GroupSchedule> GroupSchedules { get; set; }
        /// <summary>
        /// Reads GroupSchedules directly, so it throws when that list is null.
        /// </summary>
        public int GroupCount { get { return GroupSchedules.Count; } }
        public string DateString { get; set; }
        public string GroupHeader { get; set; }
        public GroupType GroupItemType { get; set; }
    }
}
