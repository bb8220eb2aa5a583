/*
 * SQLite row in the Durations table whose properties also map to camelCase JSON names, so one
 * object serves both storage and JSON serialization.
 */
using Newtonsoft.Json;
using SQLite;

namespace TelneTra.DatabaseModels
{
    [Table("Durations")]
    public class Duration : BaseCalendarItem
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("length")]
        public int Length { get; set; }

        [JsonProperty("periodType")]
        public string PeriodType { get; set; }

        [JsonProperty("timeSpanText")]
        public string TimeSpanText { get; set; }
    }
}
