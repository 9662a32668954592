using System.IO;
using Xunit;

namespace CustomSystemSounds.Tests
{
    public class SoundEditorTests
    {
        [Fact]
        public void BuiltInSoundsAreListedAndCounted()
        {
            using var device = new Device("Alarm.wma", "Camera.wma", "Ring.wma");

            // The list is in name order. The progress bar's value is the count of sounds, and the
            // loading panel is hidden once they are read.
            Assert.Equal("Alarm.wma\nCamera.wma\nRing.wma\n3\nCollapsed",
                device.Do("show defSoundUIList", "show EditorDefaultSoundProgress", "show EditorDefaultSoundLoadingUI"));
        }

        [Fact]
        public void AMissingSoundsFolderLeavesTheLoadingPanelWithTheError()
        {
            using var device = new Device();

            // With no sound files the sounds folder is absent, so the loading panel stays visible
            // and holds the error text.
            Assert.Equal("Visible", device.Do("show EditorDefaultSoundLoadingUI"));
            Assert.StartsWith("An error has occurred while getting default sounds...\n\nThe system cannot find the folder specified: C:\\Programs\\CommonFiles\\Sounds",
                device.Do("show EditorDefaultSoundState"));
        }

        [Fact]
        public void EachSourceShowsItsPanelAndSetsTheNewSound()
        {
            using var device = new Device("Alarm.wma", "Ring.wma");
            // The file must exist under Device.Drive, since pick fails for a file that isn't
            // there.
            File.WriteAllText(Path.Combine(device.Drive, "Data/song.mp3"), "");

            Assert.Equal("Visible\nCollapsed\nC:\\Programs\\CommonFiles\\Sounds\\Ring.wma", device.Do("tap EditorFromDefault",
                "show EditorBrowseDefaultSound", "show EditorBrowseSound", "select defSoundUIList 1", "show EditorCurrentSelected"));

            // Until EditorBrowseButton opens a picker, pick is refused.
            Assert.Equal("No file picker is open.", device.Do("pick C:\\Data\\song.mp3"));
            Assert.Equal("Collapsed\nVisible\nC:\\Data\\song.mp3", device.Do("tap EditorFromUser", "show EditorBrowseDefaultSound",
                "show EditorBrowseSound", "tap EditorBrowseButton", "pick C:\\Data\\song.mp3", "show EditorCurrentSelected"));

            // Choosing none clears the user source, hides both browse panels and sets *none* as
            // the new sound.
            Assert.Equal("unchecked\nCollapsed\nCollapsed\n*none*", device.Do("tap EditorFromNone", "show EditorFromUser",
                "show EditorBrowseDefaultSound", "show EditorBrowseSound", "show EditorCurrentSelected"));
        }

        [Fact]
        public void PlayCopiesTheSoundAndPlaysItUntilStopped()
        {
            using var device = new Device("Alarm.wma");

            // While playing, the button reads Stop. Stopping turns it back to Try to play.
            Assert.Equal("Stop", device.Do("tap EditorFromDefault", "select defSoundUIList 0", "tap EditorPlaySelected",
                "tap EditorDefaultSoundPlayPauseButton", "show EditorDefaultSoundPlayPauseButton"));
            // Play copies the sound into the app's local folder as file.wma before playing it.
            Assert.True(File.Exists(Path.Combine(device.Drive, "Data/Users/DefApps/AppData/CustomSystemSounds/Local/file.wma")));
            Assert.Equal("Try to play", device.Do("tap EditorDefaultSoundPlayPauseButton", "show EditorDefaultSoundPlayPauseButton"));

            // "..." (nothing applied) plays nothing, and a file that isn't there says so
            File.Delete(Path.Combine(device.Drive, "Programs/CommonFiles/Sounds/Alarm.wma"));
            Assert.Equal("MessageBox: Error: The system cannot find the file specified: C:\\Programs\\CommonFiles\\Sounds\\Alarm.wma\nTry to play\nTry to play",
                device.Do("tap EditorPlaySelected", "tap EditorDefaultSoundPlayPauseButton", "show EditorDefaultSoundPlayPauseButton",
                "tap EditorPlayApplied", "tap EditorDefaultSoundPlayPauseButton", "show EditorDefaultSoundPlayPauseButton"));
        }
    }
}
