/*
 * Seeds and reads the registry that the page edits, and drives the page through shell commands to
 * check what it saves and what it draws back. Each test builds its own Device with its own sound
 * files, while the registry outlives them, so the tests select different events of the list.
 */
using DevProgram;
using Xunit;

namespace CustomSystemSounds.Tests
{
    public class RegistryTests
    {
        const string Sounds = @"SOFTWARE\Microsoft\EventSounds\Sounds\";

        /// <summary>
        /// Reads a text value under an event's key. A missing value throws KeyNotFoundException,
        /// and a DWORD throws InvalidCastException from the cast in ReadString.
        /// </summary>
        static string Read(string key, string name)
        {
            DevProgramReg.ReadString(RegistryHive.LocalMachine, Sounds + key, name, out string value);
            return value;
        }

        [Fact]
        public void SelectingAnEventShowsItsSoundAndDrawsItsStoredPattern()
        {
            using var device = new Device("Alarm.wma");
            // a pattern that only the RingerOnVibrateOn subkey holds
            var rpc = new vcREG.lumia();
            rpc.RPC_Init();
            // Hive 1 is LocalMachine and type 1 is REG_SZ. Worked: w0.1 v0.2 p leaves the first
            // 0.1 s slot empty and the second and third vibrating, and puts the sound at 0.3 s,
            // which is what the next assertion reads from the toggles and slider.
            rpc.rset(1, Sounds + @"Camera\RingerOnVibrateOn", "script", 1, "w0.1v0.2pw4.7", 0);

            Assert.Equal("...\nSave \"Camera\" Notification\nunchecked\nchecked\nchecked\nunchecked\n0.3",
                device.Do("select listOfNotificationsUI 3", "show EditorCurrentApplied", "show EditorApplyButton",
                    "show toggle01", "show toggle02", "show toggle03", "show toggle04", "show pSlider"));
            // an event with no script leaves the toggles cleared
            Assert.Equal("unchecked\nunchecked", device.Do("select listOfNotificationsUI 4", "show toggle02", "show toggle03"));
        }

        [Fact]
        public void SaveSoundWritesTheChosenSoundToTheEvent()
        {
            // Files are listed in ordinal order, so defSoundUIList index 1 is Ring.wma, the path
            // checked below.
            using var device = new Device("Alarm.wma", "Ring.wma");

            Assert.Equal("MessageBox: Done!", device.Do("select listOfNotificationsUI 1", "tap EditorFromDefault",
                "select defSoundUIList 1", "tap EditorApplyButton"));

            // Selecting 2 first makes reselecting 1 reload it, because setting SelectedItem to the
            // item already selected raises no SelectionChanged.
            Assert.Equal(@"C:\Programs\CommonFiles\Sounds\Ring.wma", device.Do("select listOfNotificationsUI 2",
                "select listOfNotificationsUI 1", "show EditorCurrentApplied"));
            // Disabled is there, and is a DWORD rather than text
            Assert.Throws<System.InvalidCastException>(() => Read("Alarm", "Disabled"));
        }

        [Fact]
        public void SaveSoundWithNothingChosenWritesNothing()
        {
            using var device = new Device("Alarm.wma");

            // Nothing prints, not even the Done! box, so the trimmed output is empty.
            Assert.Equal("", device.Do("select listOfNotificationsUI 7", "tap EditorApplyButton"));
            Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => Read("Dtmf0", "Sound"));
        }

        [Fact]
        public void LowBatteryKeepsItsOwnSound()
        {
            using var device = new Device("Alarm.wma");

            device.Do("select listOfNotificationsUI 18", "tap EditorFromNone", "tap EditorApplyButton");

            Assert.Equal("*none*", Read("LowBattery", "Sound"));
            // Event 17 still shows "...", as an event with no Sound value does in the first test.
            Assert.Equal("...", device.Do("select listOfNotificationsUI 17", "show EditorCurrentApplied"));
        }

        [Fact]
        public void SaveVibrationStoresThePatternAndDrawsItAgain()
        {
            using var device = new Device("Alarm.wma");

            // a run that the slider cuts is written in two, with no empty run
            device.Do("select listOfNotificationsUI 6", "tap toggle10", "tap toggle11", "slide pSlider 1", "tap EditorSaveScriptButton");
            // Toggles 10 and 11 are the slots from 0.9 s to 1.1 s. The slider at 1 splits that run
            // around p, and w3.9 fills the rest of the 5 s.
            Assert.Equal("w0.9v0.1pv0.1w3.9", Read("Dtmf*", "script"));

            Assert.Equal("MessageBox: Done!", device.Do("select listOfNotificationsUI 5", "tap toggle01", "tap toggle02",
                "tap toggle03", "slide pSlider 0.3", "tap loopTimelineToggle", "tap EditorSaveScriptButton"));
            // The loop toggle adds a before and r after. The three checked slots give v0.3, and
            // the slider at 0.3 puts p right after them. The RingerOffVibrateOn copy leaves p out.
            Assert.Equal("av0.3pw4.7r", Read("Dtmf#", "script"));
            Assert.Equal("av0.3pw4.7r", Read(@"Dtmf#\RingerOnVibrateOn", "script1"));
            Assert.Equal("av0.3w4.7r", Read(@"Dtmf#\RingerOffVibrateOn", "script1"));

            Assert.Equal("unchecked\nchecked\nchecked\nunchecked\n1\nunchecked", device.Do("select listOfNotificationsUI 6",
                "show toggle09", "show toggle10", "show toggle11", "show toggle12", "show pSlider", "show loopTimelineToggle"));
            Assert.Equal("checked\nchecked\nunchecked\nunchecked\n0.3\nchecked", device.Do("select listOfNotificationsUI 5",
                "show toggle01", "show toggle03", "show toggle04", "show toggle10", "show pSlider", "show loopTimelineToggle"));
        }
    }
}
