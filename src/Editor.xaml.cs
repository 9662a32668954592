/*
 * Edits per-event system sounds and vibration patterns on the phone by writing registry values
 * under SOFTWARE\Microsoft\EventSounds\Sounds through the lumia rpc object. On load the page fills
 * a list of event entries, each with a keyname used as its registry subkey, and lists the files of
 * a built-in sounds folder. Choosing an entry stores it in both selection fields, shows its stored
 * sound and decodes its vibration script onto fifty toggle buttons, a loop switch and a slider.
 * toSaveSound and toSaveScript then write the chosen sound path, or the re-encoded script, back
 * for that entry. A picked file arrives later through the contract activation handler, and a media
 * element previews sounds from a local copy.
 */
using Microsoft.Phone.Controls;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using System.Windows.Shapes;
using Windows.ApplicationModel.Activation;
using Windows.Storage;
using Windows.Storage.Pickers;
using System.Collections.ObjectModel;
using Microsoft.Phone.Shell;
using CustomSystemSounds.Resources;
using vcREG;
using Microsoft.Phone.Tasks;
using System.Globalization;

namespace CustomSystemSounds
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// Registry bridge for every write on this page; the constructor runs RPC_Init before any
        /// save handler can call rset. Reads go through DevProgram.DevProgramReg instead.
        /// </summary>
        lumia rpc = new lumia();
        /// <summary>
        /// Passed as the hive argument of every rset call in this page.
        /// </summary>
        private uint HKEY_LOCAL_MACHINE = 1u;
        /// <summary>
        /// REG_SZ (1) and REG_DWORD (4) match the standard Windows registry value type codes; the
        /// DWORD writes below still pass their value as the string "0".
        /// </summary>
        private uint REG_SZ = 1u;
        private uint REG_DWORD = 4u;
        /// <summary>
        /// Subscribes to ContractActivated because PickSingleFileAndContinue hands its file back
        /// through that event rather than to the caller.
        /// </summary>
        public MainPage()
        {

            InitializeComponent();

            // Run code when a Contract is activated
            PhoneApplicationService.Current.ContractActivated += Application_ContractActivated;

            Loaded += MainPage_Loaded;

            rpc.RPC_Init();
        }

        // gets current selected element to change (toys with UI)
        NotificationItems selectedNotItm = null;
        // a pointer to true selected element to change (to manipulate registry edits)
        NotificationItems selectednItem = null;

        #region Sound Editor
        /// <summary>
        /// Backs defSoundUIList; filled in MainPage_Loaded from the built-in sounds folder.
        /// </summary>
        private ObservableCollection<DefaultSound> defSoundOC = new ObservableCollection<DefaultSound>();
        /// <summary>
        /// Holds the last file returned by the picker; its path is also what EditorCurrentSelected
        /// shows.
        /// </summary>
        public StorageFile applysf;
        /// <summary>
        /// Backs listOfNotificationsUI; every save and read builds its registry path from the
        /// chosen entry's keyname.
        /// </summary>
        private ObservableCollection<NotificationItems> notificationItemsOC = new ObservableCollection<NotificationItems>();
        /// <summary>
        /// Two independent try blocks, so a failure while building the event list does not stop the
        /// sound folder scan, and the reverse; the first block swallows its exception without any
        /// message.
        /// </summary>
        async private void MainPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Registry paths use each entry's keyname, so that value, not the display text or
            // description, decides which subkey a save touches.
            try
            {
                // populate notifications
                notificationItemsOC.Add(new NotificationItems("Xbox Achievement", "Appear when you'll unlock an Xbox Live Achievement", "Achievement"));
                notificationItemsOC.Add(new NotificationItems("Alarm Clock", "The alarm clock notification", "Alarm"));
                notificationItemsOC.Add(new NotificationItems("Battery Charging", "Will trigger when your phone starts charging", "BatteryCharging"));
                notificationItemsOC.Add(new NotificationItems("Camera", "The camera shutter sound. You can listen this sound while taking photos or screenshots", "Camera"));
                notificationItemsOC.Add(new NotificationItems("Copy & Paste", "This is the sound of Copy/Paste", "CopyPaste"));
                notificationItemsOC.Add(new NotificationItems("DTMF #", "# Button on dialer", "Dtmf#"));
                notificationItemsOC.Add(new NotificationItems("DTMF *", "* Button on dialer", "Dtmf*"));
                notificationItemsOC.Add(new NotificationItems("DTMF 0", "0 Button on dialer", "Dtmf0"));
                notificationItemsOC.Add(new NotificationItems("DTMF 1", "1 Button on dialer", "Dtmf1"));
                notificationItemsOC.Add(new NotificationItems("DTMF 2", "2 Button on dialer", "Dtmf2"));
                notificationItemsOC.Add(new NotificationItems("DTMF 3", "3 Button on dialer", "Dtmf3"));
                notificationItemsOC.Add(new NotificationItems("DTMF 4", "4 Button on dialer", "Dtmf4"));
                notificationItemsOC.Add(new NotificationItems("DTMF 5", "5 Button on dialer", "Dtmf5"));
                notificationItemsOC.Add(new NotificationItems("DTMF 6", "6 Button on dialer", "Dtmf6"));
                notificationItemsOC.Add(new NotificationItems("DTMF 7", "7 Button on dialer", "Dtmf7"));
                notificationItemsOC.Add(new NotificationItems("DTMF 8", "8 Button on dialer", "Dtmf8"));
                notificationItemsOC.Add(new NotificationItems("DTMF 9", "9 Button on dialer", "Dtmf9"));
                notificationItemsOC.Add(new NotificationItems("Find Phone", "This will be triggered when you make ring your phone from lost devices section of Microsoft website", "FindPhone"));
                notificationItemsOC.Add(new NotificationItems("Low battery", "You'll receive a notification when your phone is running out of battery", "LowBattery"));
                notificationItemsOC.Add(new NotificationItems("Toast Notification", "A generic toast notification from any app", "NotificationToast"));
                notificationItemsOC.Add(new NotificationItems("Phone Locked", "This will run when you'll lock your phone (standby)", "PhoneLocked"));
                notificationItemsOC.Add(new NotificationItems("Phone Unlocked", "This will run when you'll unlock your phone", "PhoneUnlocked"));
                notificationItemsOC.Add(new NotificationItems("Clock", "[To be tested]", "Click"));
                notificationItemsOC.Add(new NotificationItems("Device Connect", "[To be tested]", "DeviceConnect"));
                notificationItemsOC.Add(new NotificationItems("Device Disonnect", "[To be tested]", "DeviceDisonnect"));
                notificationItemsOC.Add(new NotificationItems("Download Complete", "[To be tested]", "DownloadComplete"));
                notificationItemsOC.Add(new NotificationItems("E-mail", "[To be tested]", "E-mail"));
                notificationItemsOC.Add(new NotificationItems("Mail", "[To be tested]", "mail"));
                notificationItemsOC.Add(new NotificationItems("Add to Dictionary", "[To be tested]", "ImeAddToDictionary"));
                notificationItemsOC.Add(new NotificationItems("Keypress", "[To be tested]", "Keypress"));
                notificationItemsOC.Add(new NotificationItems("Loudest in-call volume", "[To be tested]", "LoudestInCallVolume"));
                notificationItemsOC.Add(new NotificationItems("Notification", "[To be tested]", "Notification"));
                notificationItemsOC.Add(new NotificationItems("Toast Notification Looping", "[To be tested]", "NotificationToastLooping"));
                notificationItemsOC.Add(new NotificationItems("Reminder", "[To be tested]", "Reminder"));
                notificationItemsOC.Add(new NotificationItems("RingTone", "[To be tested]", "RingTone"));
                notificationItemsOC.Add(new NotificationItems("Screen Off", "[To be tested]", "ScreenOff"));
                notificationItemsOC.Add(new NotificationItems("Screen On", "[To be tested]", "ScreenOn"));
                notificationItemsOC.Add(new NotificationItems("Shutdown", "[To be tested]", "Shutdown"));
                notificationItemsOC.Add(new NotificationItems("System Default", "[To be tested]", "SystemDefault"));
                notificationItemsOC.Add(new NotificationItems("System Asterisk", "[To be tested]", "SystemAsterisk"));
                notificationItemsOC.Add(new NotificationItems("System Exclamation", "[To be tested]", "SystemExclamation"));
                notificationItemsOC.Add(new NotificationItems("System Start", "[To be tested]", "SystemStart"));
                notificationItemsOC.Add(new NotificationItems("Voice Mail", "[To be tested]", "VoiceMail"));
                notificationItemsOC.Add(new NotificationItems("Transfer Complete", "[To be tested]", "TransferComplete"));
                notificationItemsOC.Add(new NotificationItems("Warning", "[To be tested]", "Warning"));
                notificationItemsOC.Add(new NotificationItems("Start Button", "[Seems it's not working...]", "StartButton"));
                notificationItemsOC.Add(new NotificationItems("WiFi Connected", "[Seems it's not working...]", "WiFiConnected"));
                notificationItemsOC.Add(new NotificationItems("WiFi Disconnected", "[Seems it's not working...]", "WiFiDisconnected"));

                // Bound only after all entries are added; an exception above leaves the list
                // unbound and empty.
                listOfNotificationsUI.ItemsSource = notificationItemsOC;
            }
            catch (Exception ex)
            {
            }

            try
            {
                // Only the success path collapses the loading panel, so after a failure it stays
                // visible and the catch writes the error into EditorDefaultSoundState.
                EditorDefaultSoundLoadingUI.Visibility = Visibility.Visible;
                EditorDefaultSoundProgress.IsIndeterminate = true;

                var doFolder = await StorageFolder.GetFolderFromPathAsync("C:\\Programs\\CommonFiles\\Sounds");
                var doFilesDir = await doFolder.GetFilesAsync();
                // The bar turns from indeterminate to a count once the file total is known, then
                // advances by one per file, so it reaches Maximum as the loop ends.
                EditorDefaultSoundProgress.IsIndeterminate = false;
                EditorDefaultSoundProgress.Maximum = doFilesDir.Count;
                foreach (var f in doFilesDir)
                {
                    // Selecting an entry copies its path into EditorCurrentSelected, which the
                    // save and play handlers read.
                    defSoundOC.Add(new DefaultSound(f, f.Name, f.Path));
                    EditorDefaultSoundProgress.Value += 1;
                }
                defSoundUIList.ItemsSource = defSoundOC;
                EditorDefaultSoundLoadingUI.Visibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                EditorDefaultSoundState.Text = "An error has occurred while getting default sounds...\n\n" + ex.Message;
            }
        }
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {

        }
        /// <summary>
        /// One button serves as play and stop: if the element is already playing it stops,
        /// otherwise it loads the path chosen by the radio buttons.
        /// </summary>
        async private void toDefaultSoundPlayPause(object sender, RoutedEventArgs e)
        {
            string tPath = "...";

            // The applied radio takes precedence over the selected one; with neither checked
            // nothing happens.
            if (EditorPlayApplied.IsChecked == true)
                tPath = EditorCurrentApplied.Text;
            else if (EditorPlaySelected.IsChecked == true)
                tPath = EditorCurrentSelected.Text;
            else
                return;

            // "..." is the page's marker for no path, shown before anything is chosen and after a
            // failed registry read.
            if (tPath == "...")
                return;

            try
            {
                if (theMediaElement.CurrentState != System.Windows.Media.MediaElementState.Playing)
                {
                    // The source file is copied into the app's local folder as "file" plus its
                    // extension, replacing any earlier copy of that name, and the element plays
                    // the copy. Two sounds with different extensions leave two copies. A marker
                    // text such as "*none*" is not a file path, so the lookup throws and the catch
                    // shows the message.
                    var temp = await Windows.Storage.StorageFile.GetFileFromPathAsync(tPath);
                    StorageFile tempmc = await temp.CopyAsync(Windows.Storage.ApplicationData.Current.LocalFolder, "file" + temp.FileType, NameCollisionOption.ReplaceExisting);

                    if (tempmc != null)
                    {
                        // Load track source
                        theMediaElement.Source = new Uri(tempmc.Path);
                    }
                }
                else
                    theMediaElement.Stop();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: " + ex.Message);
            }
        }
        /// <summary>
        /// Keeps the button caption in step with playback; states not listed, such as Opening or
        /// Buffering, leave the caption as it was.
        /// </summary>
        private void theMediaElement_CurrentStateChanged(object sender, RoutedEventArgs e)
        {
            switch (theMediaElement.CurrentState)
            {
                case System.Windows.Media.MediaElementState.Playing:
                    EditorDefaultSoundPlayPauseButton.Content = "Stop";
                    break;
                case System.Windows.Media.MediaElementState.Stopped:
                case System.Windows.Media.MediaElementState.Closed:
                case System.Windows.Media.MediaElementState.Paused:
                    EditorDefaultSoundPlayPauseButton.Content = "Try to play";
                    break;
            }
        }
        private void toEditorDefaultSoundChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared selection gives null and leaves the selected path unchanged.
            DefaultSound defSnd = defSoundUIList.SelectedItem as DefaultSound;
            if (defSnd != null)
                EditorCurrentSelected.Text = defSnd.path;
        }
        private void theMediaElement_MediaFailed(object sender, ExceptionRoutedEventArgs e)
        {
        }
        /// <summary>
        /// Only one browse panel is visible at a time; each of these three handlers sets both
        /// panels.
        /// </summary>
        private void toEditorSelectFromDefault(object sender, RoutedEventArgs e)
        {
            EditorBrowseDefaultSound.Visibility = System.Windows.Visibility.Visible;
            EditorBrowseSound.Visibility = System.Windows.Visibility.Collapsed;
        }
        private void toEditorSelectFromUser(object sender, RoutedEventArgs e)
        {
            EditorBrowseDefaultSound.Visibility = System.Windows.Visibility.Collapsed;
            EditorBrowseSound.Visibility = System.Windows.Visibility.Visible;
        }
        /// <summary>
        /// The "*none*" marker set here is written as the entry's Sound value by toSaveSound.
        /// </summary>
        private void toEditorSelectNone(object sender, RoutedEventArgs e)
        {
            EditorBrowseDefaultSound.Visibility = System.Windows.Visibility.Collapsed;
            EditorBrowseSound.Visibility = System.Windows.Visibility.Collapsed;

            EditorCurrentSelected.Text = "*none*";
        }
        /// <summary>
        /// No file comes back here: the app is suspended while the picker runs and the choice
        /// returns through Application_ContractActivated. The "*" filter allows any file type.
        /// </summary>
        private void toEditorBrowseSound(object sender, RoutedEventArgs e)
        {
            var from = new FileOpenPicker();
            from.CommitButtonText = "choose";
            from.SuggestedStartLocation = PickerLocationId.MusicLibrary; // Choose a default folder for the picker to open to.
            from.FileTypeFilter.Add("*");

            from.PickSingleFileAndContinue();
        }
        /// <summary>
        /// Handles only file-open picker continuations; other activation kinds are ignored.
        /// </summary>
        private void Application_ContractActivated(object sender, IActivatedEventArgs e)
        {
            var fileArgs = e as FileOpenPickerContinuationEventArgs;
            if (fileArgs != null)
            {
                // Use the file.
                try
                {
                    // Files[0] needs at least one file; an empty list throws and the catch reports
                    // the exception.
                    StorageFile f = fileArgs.Files[0];
                    this.applysf = f;
                    // toSaveSound writes this text, not applysf, so the picked path is saved
                    // through the display field.
                    EditorCurrentSelected.Text = f.Path;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error: " + ex);
                }
            }
        }

        /// <summary>
        /// Writes the selected path as the entry's Sound value and sets Disabled to 0. "Done!"
        /// shows only when no exception occurred and a branch ran; a skipped or failed save shows
        /// nothing.
        /// </summary>
        private void toSaveSound(object sender, RoutedEventArgs e)
        {
            bool res = true;

            try
            {
                // Because "*none*" differs from "...", this branch also stores the "*none*" marker
                // whenever an entry is selected.
                if (EditorCurrentSelected.Text != "..." && selectedNotItm != null)
                {
                    // Sound is written before Disabled; if the second write throws, the new path
                    // is already stored but res turns false and no message shows.
                    rpc.rset(HKEY_LOCAL_MACHINE, @"SOFTWARE\Microsoft\EventSounds\Sounds\" + this.selectedNotItm.keyname, "Sound", REG_SZ, EditorCurrentSelected.Text, 0);
                    rpc.rset(HKEY_LOCAL_MACHINE, "SOFTWARE\\Microsoft\\EventSounds\\Sounds\\" + this.selectedNotItm.keyname, "Disabled", REG_DWORD, "0", 0);
                }
                else if (EditorCurrentSelected.Text == "*none*")
                {
                    rpc.rset(HKEY_LOCAL_MACHINE, "SOFTWARE\\Microsoft\\EventSounds\\Sounds\\" + this.selectedNotItm.keyname, "Sound", REG_SZ, "*none*", 0);
                    rpc.rset(HKEY_LOCAL_MACHINE, "SOFTWARE\\Microsoft\\EventSounds\\Sounds\\" + this.selectedNotItm.keyname, "Disabled", REG_DWORD, "0", 0);
                }
                else
                    res = false;
            }
            catch
            {
                // Any exception from rset or from building the key path ends here; res false
                // suppresses the message.
                res = false;
            }

            if (res)
                MessageBox.Show("Done!");
        }
#endregion

        #region navigation bar
        /// <summary>
        /// Each tap handler in this region hands a fixed address or search term to a platform task,
        /// which opens outside the app; nothing returns to this page.
        /// </summary>
        private void Tap_selmetra(object sender, GestureEventArgs e)
        {
            WebBrowserTask wbt = new WebBrowserTask();
            wbt.Uri = new Uri("https://forum.example/member.php?u=1001");
            wbt.Show();
        }
        private void Tap_Garlarix(object sender, GestureEventArgs e)
        {
            WebBrowserTask wbt = new WebBrowserTask();
            wbt.Uri = new Uri("https://forum.example/member.php?u=1002");
            wbt.Show();
        }
        private void Tap_welvoVia(object sender, GestureEventArgs e)
        {
            WebBrowserTask wbt = new WebBrowserTask();
            wbt.Uri = new Uri("https://forum.example/member.php?u=1003");
            wbt.Show();
        }
        private void Tap_pelleRia(object sender, GestureEventArgs e)
        {
            WebBrowserTask wbt = new WebBrowserTask();
            wbt.Uri = new Uri("https://forum.example/member.php?u=1004");
            wbt.Show();
        }

        async private void wbi_app(object sender, GestureEventArgs e)
        {
            WebBrowserTask wbt = new WebBrowserTask();
            wbt.Uri = new Uri("http://www.windowsphone.com/s?appId=00000000-0000-0000-0000-000000000000");
            wbt.Show();
        }
        async private void toFacebook(object sender, GestureEventArgs e)
        {
            WebBrowserTask wbt = new WebBrowserTask();
            wbt.Uri = new Uri("https://www.facebook.com/ExampleStudio.OfficialPage");
            wbt.Show();
        }
        async private void toTwitter(object sender, GestureEventArgs e)
        {
            WebBrowserTask wbt = new WebBrowserTask();
            wbt.Uri = new Uri("https://www.twitter.com/ExampleStudio");
            wbt.Show();

        }
        async private void toMail(object sender, GestureEventArgs e)
        {
            WebBrowserTask wbt = new WebBrowserTask();
            wbt.Uri = new Uri("mailto:contact@studio.example?subject=CustomWPSystem 0.7 [About]");
            wbt.Show();
        }
        async private void toWebsite(object sender, GestureEventArgs e)
        {
            WebBrowserTask wbt = new WebBrowserTask();
            wbt.Uri = new Uri("http://studio.example");
            wbt.Show();
        }
        async private void toPayPal(object sender, GestureEventArgs e)
        {
            WebBrowserTask wbt = new WebBrowserTask();
            wbt.Uri = new Uri("http://studio.example/donate-me/");
            wbt.Show();
        }
        async private void toStoreApps(object sender, GestureEventArgs e)
        {
            // Opens a Store search for the given terms instead of a web page.
            MarketplaceSearchTask mst = new MarketplaceSearchTask();
            mst.SearchTerms = "Example Studio";
            mst.Show();

        }
        async private void toInstagram(object sender, GestureEventArgs e)
        {
            WebBrowserTask wbt = new WebBrowserTask();
            wbt.Uri = new Uri("https://www.instagram.com/examplestudio/");
            wbt.Show();
        }
        #endregion

        #region notifications
        /// <summary>
        /// Loads the chosen entry into the editor: shows its stored sound, clears all fifty
        /// toggles, then decodes the entry's vibration script back onto the toggles, the loop
        /// switch and the slider. Both selection fields receive the same item, one read by the
        /// sound save and one by the script save.
        /// </summary>
        private void toSetElementToChange(object sender, SelectionChangedEventArgs e)
        {
            NotificationItems ntfItem = listOfNotificationsUI.SelectedItem as NotificationItems;
            if (ntfItem != null)
            {
                // Set before the reads below, which build their paths from selectednItem.
                selectednItem = ntfItem;
                string lastSound = "...";
                try
                {
                    // Registry value names are not case-sensitive, so "sound" reads the Sound
                    // value toSaveSound writes. Any failure shows the "..." marker, which also
                    // makes the play button ignore the applied sound.
                    DevProgram.DevProgramReg.ReadString(DevProgram.RegistryHive.LocalMachine, @"SOFTWARE\Microsoft\EventSounds\Sounds\" + ntfItem.keyname, "sound", out lastSound);
                }
                catch
                {
                    lastSound = "...";
                }
                finally
                {
                    EditorCurrentApplied.Text = lastSound;
                }

                EditorApplyButton.Content = "Save \"" + ntfItem.name + "\" Notification";
                selectedNotItm = ntfItem;

                // Toggles are named toggle01 to toggle50; the "00" format pads the index, and a
                // name with no element is skipped. Clearing first means an entry without a script
                // shows an empty timeline.
                for (int i = 0; i < 50; i++)
                {
                    var aElement = this.FindName("toggle" + (i + 1).ToString("00")) as ToggleButton;
                    if (aElement == null)
                        continue;
                    aElement.IsChecked = false;
                }

                string soundScript = "...";

                try
                {
                    // The main key is tried first; an empty or unreadable value falls back to the
                    // RingerOnVibrateOn subkey, which toSaveScript writes with the same text, 'p'
                    // included.
                    DevProgram.DevProgramReg.ReadString(DevProgram.RegistryHive.LocalMachine, @"SOFTWARE\Microsoft\EventSounds\Sounds\" + this.selectednItem.keyname, "script", out soundScript);
                }
                catch
                {
                    soundScript = "...";
                }

                if (soundScript == "" || soundScript == "...")
                {
                    try
                    {
                        DevProgram.DevProgramReg.ReadString(DevProgram.RegistryHive.LocalMachine, @"SOFTWARE\Microsoft\EventSounds\Sounds\" + this.selectednItem.keyname + @"\RingerOnVibrateOn", "script", out soundScript);
                    }
                    catch
                    {
                        soundScript = "...";
                    }

                    // With neither value present the method stops here, leaving the toggles
                    // cleared but the loop switch and slider as the previous entry left them.
                    if (soundScript == "" || soundScript == "...")
                    {
                        //Something went wrong, quit
                        return;
                    }
                }

                bool ringTime = false;

                // Lowercasing lets upper-case letters parse too. Looping needs both an 'a' and an
                // 'r' anywhere in the text, as in "apv0.3w4.7r" from a looping save; both letters
                // are then removed so the scan below sees only the events.
                soundScript = soundScript.ToLower();
                if (soundScript.Contains("a") && soundScript.Contains("r"))
                    ringTime = true;
                loopTimelineToggle.IsChecked = ringTime;
                soundScript = soundScript.Replace("a", "");
                soundScript = soundScript.Replace("r", "");

                // Each 'v' (vibrating) or 'w' (silent) becomes a TimelineItem with its duration in
                // seconds; 'p' gets 0, and other characters are skipped.
                var timelineList = new List<TimelineItem>();

                for (int i = 0; i < soundScript.Length; i++)
                {
                    if (soundScript[i] == 'v' || soundScript[i] == 'w')
                    {
                        // num holds the whole part, dec the fraction and decDiv the place value of
                        // the next fractional digit; zeroBack stays true until the first digit, so
                        // the starting letter itself is not taken as the end of the number.
                        double num = 0.0;
                        double dec = 0.0;
                        double decDiv = 1;
                        double together = 0;
                        bool decimalOn = false;
                        bool zeroBack = true;
                        // Whole digits build num one place at a time, e.g. "47": 4, then (0.7 + 4)
                        // * 10 = 47. The scan stops at the first letter after a digit, so for
                        // "v0.3w4.7" the 'v' reads 0.3 and stops at 'w'.
                        for (int a = i; a < soundScript.Length; a++)
                        {
                            if (Char.IsDigit(soundScript[a]))
                            {
                                zeroBack = false;
                                if (decimalOn)
                                {
                                    // Digits after '.' go into dec, each at its own place, so
                                    // "3" becomes 0.3 and "25" becomes 0.25.
                                    double temp = Double.Parse(soundScript[a].ToString());
                                    decDiv *= 10;
                                    dec += temp / decDiv;
                                }
                                else
                                {
                                    double temp = (Double.Parse(soundScript[a].ToString()) / 10);
                                    num = (temp + num) * 10;
                                }
                            }
                            else if (soundScript[a] == '.')
                                decimalOn = true;
                            else if (zeroBack == false)
                            {
                                // A number that parses to 0, as in "v0w1", becomes 1 s when
                                // another letter follows it.
                                together = num + dec;
                                if (together == 0)
                                    together = 1;
                                Math.Round(together, 1);
                                break;
                            }
                        }
                        // the last event of the script ends without a following letter
                        if (!zeroBack && together == 0)
                            together = num + dec;
                        timelineList.Add(new TimelineItem(soundScript[i], together));
                    }
                    else if (soundScript[i] == 'p')
                        timelineList.Add(new TimelineItem(soundScript[i], 0));
                }

                // start counts toggles from 0, not seconds, and only grows, so events lay out in
                // script order.
                double start = 0.0;

                // Replays the events onto the 50 toggles, each worth 0.1 s. 'w' only moves the
                // cursor forward by duration*10 toggles. 'v' checks that many toggles from the
                // cursor. For "v0.3w4.7", toggles 01 to 03 are checked and the rest stay clear.
                // 'p' sets the slider to the time of the events before it.
                foreach (var o in timelineList)
                {
                    // start is in toggles, so dividing by 10 gives seconds: after "v0.3" start is
                    // 3 and the slider goes to 0.3.
                    if (o.evt == 'p')
                        pSlider.Value = start / 10;
                    else if (o.evt == 'w')
                        start += o.duration * 10;
                    else if (o.evt == 'v')
                    {
                        // A duration finer than 0.1 s gives a fractional count: 0.25 gives 2.5,
                        // and since the loop runs while any part remains it checks 3 toggles. A
                        // 'w' of 0.25 moves start by 2.5, and the "00" format then rounds the
                        // fractional index when naming the next toggle.
                        double temp = o.duration * 10;

                        while (temp > 0)
                        {
                            // Past toggle50 nothing is found and the event stops, so vibration
                            // beyond 5 s is not shown.
                            var toVibrateElement = this.FindName("toggle" + (start + 1).ToString("00")) as ToggleButton;
                            if (toVibrateElement == null)
                                break;

                            toVibrateElement.IsChecked = true;
                            temp--; start++;
                        }
                    }
                }
                
            }

        }

        /// <summary>
        /// Encodes the fifty toggles and the slider as a script and writes it to the selected
        /// entry's key and its two ringer subkeys. Nothing happens without a selected entry;
        /// "Done!" shows only if all five writes ran without an exception, and earlier writes stay
        /// if a later one throws.
        /// </summary>
        private void toSaveScript(object sender, RoutedEventArgs e)
        {
            bool res = true;

            try
            {
                if (this.selectednItem != null)
                {
                    string toWriteScript = "";

                    // Seconds in the current run, 0.1 per toggle; the "0.#" format rounds away the
                    // drift of repeated 0.1 additions, so 47 of them print as 4.7.
                    double timeSummary = 0.0;

                    // '-' means no run is open, as at the start and right after a 'p'; otherwise
                    // it holds the state of the run being summed.
                    char lastState = '-';

                    // Turns the 50 toggles into a script. Runs of equal state are summed at 0.1 s
                    // per toggle and written when the state flips. With toggles 01 to 03 on, the
                    // rest off and the slider at 0, this gives "pv0.3w4.7"; with the slider at
                    // 0.3, "v0.3pw4.7".
                    for (int i = 0; i < 50; i++)
                    {
                        var aElement = this.FindName("toggle" + (i + 1).ToString("00")) as ToggleButton;

                        // A missing toggle adds no time and also skips the 'p' check for that
                        // index.
                        if (aElement == null)
                            continue;

                        // The slider value times 10 gives the toggle index where 'p' goes. The
                        // value is rounded to one decimal first, because pSlider_ValueChanged
                        // snaps it to 0.1 steps. The run still open is closed first, so 'p'
                        // stands at the slider's time; a run that it cuts is written in two.
                        if (Math.Round(pSlider.Value, 1) * 10 == i)
                        {
                            // With toggles 01 to 05 on and the slider at 0.3, the on run is split
                            // here, giving "v0.3pv0.2w4.5"; loading that text checks the same five
                            // toggles again.
                            if (lastState != '-')
                                toWriteScript += lastState + timeSummary.ToString("0.#", CultureInfo.InvariantCulture);
                            toWriteScript += "p";
                            lastState = '-';
                            timeSummary = 0.0;
                        }

                        // A null IsChecked fits neither branch and adds no time.
                        if (aElement.IsChecked.HasValue && aElement.IsChecked.Value)
                        {
                            // we're vibrating
                            if (lastState == 'w')
                            {
                                // last state was off, need to write whole
                                toWriteScript += "w" + timeSummary.ToString("0.#", CultureInfo.InvariantCulture);
                                timeSummary = 0.0;
                            }
                            // Only a run of the opposite state is flushed; after '-' the new run
                            // simply starts with this toggle.
                            lastState = 'v';
                            timeSummary += 0.1;
                        }
                        else if (aElement.IsChecked.HasValue && !aElement.IsChecked.Value)
                        {
                            // silence (off vibration)!
                            if (lastState == 'v')
                            {
                                // last state was on, need to write whole
                                toWriteScript += "v" + timeSummary.ToString("0.#", CultureInfo.InvariantCulture);
                                timeSummary = 0.0;
                            }
                            lastState = 'w';
                            timeSummary += 0.1;
                        }
                    }

                    // The loop writes a run only when the state flips, so the last run is closed
                    // here. With all toggles off and the slider at 0 the result is "pw5".
                    toWriteScript += lastState + timeSummary.ToString("0.#", CultureInfo.InvariantCulture);

                    // 'a' and 'r' are the pair the loader needs to turn the loop switch on.
                    if (loopTimelineToggle.IsChecked.HasValue && loopTimelineToggle.IsChecked.Value)
                        toWriteScript = 'a' + toWriteScript + 'r';

                    // The main key and RingerOnVibrateOn keep 'p'; the RingerOffVibrateOn copies
                    // drop it. Each subkey gets the text under both script and script1.
                    rpc.rset(HKEY_LOCAL_MACHINE, @"SOFTWARE\Microsoft\EventSounds\Sounds\" + this.selectednItem.keyname, "script", REG_SZ, toWriteScript, 0);
                    rpc.rset(HKEY_LOCAL_MACHINE, @"SOFTWARE\Microsoft\EventSounds\Sounds\" + this.selectednItem.keyname + @"\RingerOffVibrateOn", "script", REG_SZ, toWriteScript.Replace("p", ""), 0);
                    rpc.rset(HKEY_LOCAL_MACHINE, @"SOFTWARE\Microsoft\EventSounds\Sounds\" + this.selectednItem.keyname + @"\RingerOffVibrateOn", "script1", REG_SZ, toWriteScript.Replace("p", ""), 0);
                    rpc.rset(HKEY_LOCAL_MACHINE, @"SOFTWARE\Microsoft\EventSounds\Sounds\" + this.selectednItem.keyname + @"\RingerOnVibrateOn", "script", REG_SZ, toWriteScript, 0);
                    rpc.rset(HKEY_LOCAL_MACHINE, @"SOFTWARE\Microsoft\EventSounds\Sounds\" + this.selectednItem.keyname + @"\RingerOnVibrateOn", "script1", REG_SZ, toWriteScript, 0);
                }
                else
                    return;
            }
            catch
            {
                res = false;
            }

            if (res)
                MessageBox.Show("Done!");
        }
        /// <summary>
        /// Writing the rounded value back raises ValueChanged again, but that value already has one
        /// decimal, rounding leaves it equal, and setting an equal value raises no further change,
        /// so the handler settles after one extra call.
        /// </summary>
        private void pSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            (sender as Slider).Value = Math.Round(e.NewValue, 1); // rounde the sliderValue (to forces user to start vibration event in the right way (!0%2)
        }

#endregion

        #region unused
        private void toTileColored(object sender, RoutedEventArgs e)
        {
            FlipTileData tileData = new FlipTileData
            {
                Count = 0,
                BackgroundImage = new Uri("/Assets/SquareTile150x150.png", UriKind.Relative),
                WideBackgroundImage = new Uri("/Assets/WideLogo.png", UriKind.Relative)
            };
            ShellTile TileToFind = ShellTile.ActiveTiles.First();
            TileToFind.Update(tileData);
        }
        private void toTileWhite(object sender, RoutedEventArgs e)
        {
            FlipTileData tileData = new FlipTileData
            {
                Count = 0,
                BackgroundImage = new Uri("/Assets/SquareTile150x150_White.png", UriKind.Relative),
                WideBackgroundImage = new Uri("/Assets/WideLogo_White.png", UriKind.Relative)
            };
            ShellTile TileToFind = ShellTile.ActiveTiles.First();
            TileToFind.Update(tileData);
        }
        #endregion
    }
}
