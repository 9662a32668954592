// Stand-in for the phone's WinRT storage, file picker and contract activation, over this
// machine's files. Paths stay the phone's (C:\Programs\CommonFiles\Sounds\Alarm.wma); the
// environment variable PHONE_DRIVE_C names the folder here that stands for the phone's C: drive.
// The async calls complete before they return.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Windows.Storage
{
    internal static class PhoneDrive
    {
        // the path on this machine of a phone path on C:
        internal static string Map(string phonePath)
        {
            string root = Environment.GetEnvironmentVariable("PHONE_DRIVE_C");
            if (root == null)
                throw new InvalidOperationException("PHONE_DRIVE_C names no folder for the phone's C: drive");
            if (!phonePath.StartsWith(@"C:\", StringComparison.OrdinalIgnoreCase))
                throw new FileNotFoundException("Not on the phone's C: drive: " + phonePath);
            return System.IO.Path.Combine(root, phonePath.Substring(3).Replace('\\', '/'));
        }
    }

    public enum NameCollisionOption { ReplaceExisting }

    public sealed class StorageFile
    {
        internal StorageFile(string path)
        {
            Path = path;
        }

        public string Path { get; }
        public string Name => Path.Substring(Path.LastIndexOf('\\') + 1);
        public string FileType => System.IO.Path.GetExtension(Name);

        public static async Task<StorageFile> GetFileFromPathAsync(string path)
        {
            if (!File.Exists(PhoneDrive.Map(path)))
                throw new FileNotFoundException("The system cannot find the file specified: " + path);
            return new StorageFile(path);
        }

        public async Task<StorageFile> CopyAsync(StorageFolder destinationFolder, string desiredNewName, NameCollisionOption option)
        {
            var copy = new StorageFile(destinationFolder.Path + "\\" + desiredNewName);
            File.Copy(PhoneDrive.Map(Path), PhoneDrive.Map(copy.Path), true);
            return copy;
        }
    }

    public sealed class StorageFolder
    {
        StorageFolder(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public static async Task<StorageFolder> GetFolderFromPathAsync(string path)
        {
            if (!Directory.Exists(PhoneDrive.Map(path)))
                throw new FileNotFoundException("The system cannot find the folder specified: " + path);
            return new StorageFolder(path);
        }

        public async Task<IReadOnlyList<StorageFile>> GetFilesAsync()
        {
            var names = Directory.GetFiles(PhoneDrive.Map(Path)).Select(f => System.IO.Path.GetFileName(f)).OrderBy(n => n, StringComparer.Ordinal);
            return names.Select(name => new StorageFile(Path + "\\" + name)).ToList();
        }
    }

    public sealed class ApplicationData
    {
        public static ApplicationData Current { get; } = new ApplicationData();

        // the app's local folder, on the phone's C: drive as on the phone
        public StorageFolder LocalFolder
        {
            get
            {
                string path = @"C:\Data\Users\DefApps\AppData\CustomSystemSounds\Local";
                Directory.CreateDirectory(PhoneDrive.Map(path));
                return StorageFolder.GetFolderFromPathAsync(path).Result;
            }
        }
    }
}

namespace Windows.Storage.Pickers
{
    public enum PickerLocationId { MusicLibrary }

    public sealed class FileOpenPicker
    {
        // the picker left open by PickSingleFileAndContinue, answered by the shell's pick command
        internal static FileOpenPicker open;

        public string CommitButtonText { get; set; }
        public PickerLocationId SuggestedStartLocation { get; set; }
        public IList<string> FileTypeFilter { get; } = new List<string>();

        /// <summary>
        /// Nothing is shown and the app keeps running, whereas on the phone the picker opens and
        /// the app is suspended until it returns.
        /// </summary>
        public void PickSingleFileAndContinue()
        {
            open = this;
        }
    }
}

namespace Windows.ApplicationModel.Activation
{
    public interface IActivatedEventArgs { }

    public sealed class FileOpenPickerContinuationEventArgs : IActivatedEventArgs
    {
        internal FileOpenPickerContinuationEventArgs(IReadOnlyList<Storage.StorageFile> files)
        {
            Files = files;
        }

        public IReadOnlyList<Storage.StorageFile> Files { get; }
    }
}
