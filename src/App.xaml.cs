using Microsoft.Phone.Controls;
using System.Windows;

namespace CustomSystemSounds
{
    public partial class App : Application
    {
        /// <summary>
        /// The frame that hosts the app's pages.
        /// </summary>
        public static PhoneApplicationFrame RootFrame { get; private set; }

        public App()
        {
            // The lifetime objects of App.xaml start the PhoneApplicationService
            InitializeComponent();

            RootFrame = new PhoneApplicationFrame();
            RootVisual = RootFrame;
        }
    }
}
