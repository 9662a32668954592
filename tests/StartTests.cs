/*
 * Tests that drive a Device created from a sound file name by sending it text commands through Do
 * and checking the string each command returns. The first test checks the event listing shown on
 * the start screen, and the second checks what each credit or link tap launches.
 */
using Xunit;

namespace CustomSystemSounds.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheAppStartsOnTheEditorListingTheEvents()
        {
            using var device = new Device("Alarm.wma");

            // The listing comes back as one string with one event per line, each written as a name
            // and a description separated by " | ".
            var events = device.Do("show listOfNotificationsUI").Split('\n');

            // Exactly 48 pieces means the listing has no trailing newline, since one would add an
            // empty final entry.
            Assert.Equal(48, events.Length);
            Assert.Equal("Xbox Achievement | Appear when you'll unlock an Xbox Live Achievement", events[0]);
            Assert.Equal("WiFi Disconnected | [Seems it's not working...]", events[47]);
        }

        [Fact]
        public void EachCreditAndLinkOpensItsAddress()
        {
            using var device = new Device("Alarm.wma");

            // Each tap returns the launched task's type, a colon and its target.
            Assert.Equal("WebBrowserTask: https://forum.example/member.php?u=1001", device.Do("tap creditSelmetra"));
            Assert.Equal("WebBrowserTask: https://forum.example/member.php?u=1002", device.Do("tap creditGarlarix"));
            Assert.Equal("WebBrowserTask: https://forum.example/member.php?u=1003", device.Do("tap creditWelvoVia"));
            Assert.Equal("WebBrowserTask: https://forum.example/member.php?u=1004", device.Do("tap creditPelleRia"));
            Assert.Equal("WebBrowserTask: http://www.windowsphone.com/s?appId=00000000-0000-0000-0000-000000000000", device.Do("tap linkApp"));
            Assert.Equal("WebBrowserTask: https://www.facebook.com/ExampleStudio.OfficialPage", device.Do("tap linkFacebook"));
            Assert.Equal("WebBrowserTask: https://www.twitter.com/ExampleStudio", device.Do("tap linkTwitter"));
            Assert.Equal("WebBrowserTask: mailto:contact@studio.example?subject=CustomWPSystem 0.7 [About]", device.Do("tap linkMail"));
            Assert.Equal("WebBrowserTask: http://studio.example", device.Do("tap linkWebsite"));
            Assert.Equal("WebBrowserTask: http://studio.example/donate-me/", device.Do("tap linkPayPal"));
            // The store link is the only tap here that yields a marketplace search instead of a
            // browser task.
            Assert.Equal("MarketplaceSearchTask: Example Studio", device.Do("tap linkStoreApps"));
            Assert.Equal("WebBrowserTask: https://www.instagram.com/examplestudio/", device.Do("tap linkInstagram"));
        }
    }
}
