/*
 * SQLite row for a free-text admin note; the database assigns Id, and the date is kept as text.
 */
using SQLite;

namespace TelneTra.DatabaseModels
{
    [Table("AdminNotes")]
    public class AdminNote
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string NoteText { get; set; }
        public string NoteDate { get; set; }
    }
}
