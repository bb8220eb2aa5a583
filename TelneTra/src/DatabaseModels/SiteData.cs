/*
 * SQLite row in Sites that pairs a site code and title with its iframe text, keyed by an
 * auto-assigned Id.
 */
using Newtonsoft.Json;
using SQLite;

namespace TelneTra.DatabaseModels
{
    [Table("Sites")]
    public class SiteData
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string SiteCode { get; set; }
        public string SiteTitle { get; set; }
        public string Iframe { get; set; }
    }
}
