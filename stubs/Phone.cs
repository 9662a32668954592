// Stand-in for the phone's own classes: its page and frame, the application service, the tiles
// and the launchers. A launcher prints what it would open on the phone.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Xml.Linq;
using Windows.ApplicationModel.Activation;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : Page { }

    public class PhoneApplicationFrame : ContentControl
    {
        // Creates the page that the XAML's x:Class names, calls OnNavigatedTo, then raises Loaded.
        public bool Navigate(Uri source)
        {
            var assembly = Application.Current.GetType().Assembly;
            var xaml = XElement.Load(assembly.GetManifestResourceStream(source.OriginalString.TrimStart('/')));
            string pageClass = xaml.Attribute(XName.Get("Class", "http://schemas.microsoft.com/winfx/2006/xaml")).Value;
            var page = (Page)Activator.CreateInstance(assembly.GetType(pageClass));
            Content = page;
            page.NavigatedTo(new NavigationEventArgs());
            page.OnLoaded();
            return true;
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public class PhoneApplicationService
    {
        // started by the application's lifetime objects
        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }
        public event EventHandler<IActivatedEventArgs> ContractActivated;

        internal void OnContractActivated(IActivatedEventArgs e)
        {
            ContractActivated?.Invoke(this, e);
        }
    }

    public class ShellTileData { }

    public class FlipTileData : ShellTileData
    {
        public int? Count { get; set; }
        public Uri BackgroundImage { get; set; }
        public Uri WideBackgroundImage { get; set; }
    }

    public class ShellTile
    {
        // the app's primary tile; nothing is drawn, so an update is only kept
        public static IEnumerable<ShellTile> ActiveTiles { get; } = new List<ShellTile> { new ShellTile() };
        ShellTileData data;

        public void Update(ShellTileData data)
        {
            this.data = data;
        }
    }
}

namespace Microsoft.Phone.Tasks
{
    public class WebBrowserTask
    {
        public Uri Uri { get; set; }

        public void Show()
        {
            Console.WriteLine("WebBrowserTask: " + Uri.OriginalString);
        }
    }

    public class MarketplaceSearchTask
    {
        public string SearchTerms { get; set; }

        public void Show()
        {
            Console.WriteLine("MarketplaceSearchTask: " + SearchTerms);
        }
    }
}
