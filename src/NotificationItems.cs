namespace CustomSystemSounds
{
    /// <summary>
    /// A system notification event: its name and description as listed, and the registry key
    /// under SOFTWARE\Microsoft\EventSounds\Sounds that holds its sound and vibration.
    /// </summary>
    public class NotificationItems
    {
        public string name { get; set; }
        public string description { get; set; }
        public string keyname { get; set; }

        public NotificationItems(string name, string description, string keyname)
        {
            this.name = name;
            this.description = description;
            this.keyname = keyname;
        }
    }
}
