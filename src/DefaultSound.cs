using Windows.Storage;

namespace CustomSystemSounds
{
    /// <summary>
    /// A built-in sound of the phone's sounds folder.
    /// </summary>
    public class DefaultSound
    {
        public StorageFile file { get; set; }
        public string name { get; set; }
        public string path { get; set; }

        public DefaultSound(StorageFile file, string name, string path)
        {
            this.file = file;
            this.name = name;
            this.path = path;
        }
    }
}
