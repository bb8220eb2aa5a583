// Stand-in for the push SDK facade ElnoNix.NETStandard.Airship: the named user and the notifications switch are stored.
namespace ElnoNix.NETStandard
{
    public class Airship
    {
        public static Airship Instance { get; } = new Airship();

        public string NamedUser { get; set; }

        public bool UserNotificationsEnabled { get; set; }
    }
}
