// Stand-in for the phone's shell, the program's start: it starts the App, navigates its frame
// to the manifest's start page, then reads one command a line from standard input, each
// standing for a touch of the user (see README.md).
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml.Linq;
using Windows.ApplicationModel.Activation;
using Windows.Storage;
using Windows.Storage.Pickers;

namespace Phone
{
    public class Shell
    {
        readonly PhoneApplicationFrame frame;

        Shell(PhoneApplicationFrame frame)
        {
            this.frame = frame;
        }

        static void Main()
        {
            var shell = Start();
            string line;
            while ((line = Console.ReadLine()) != null)
                shell.Execute(line);
        }

        public static Shell Start()
        {
            var assembly = typeof(Shell).Assembly;
            var app = (Application)Activator.CreateInstance(assembly.GetTypes().Single(t => t.IsSubclassOf(typeof(Application))));
            var manifest = XElement.Load(assembly.GetManifestResourceStream("WMAppManifest.xml"));
            var frame = (PhoneApplicationFrame)app.RootVisual;
            frame.Navigate(new Uri("/" + manifest.Descendants("DefaultTask").Single().Attribute("NavigationPage").Value, UriKind.Relative));
            return new Shell(frame);
        }

        // tap NAME, select NAME INDEX, slide NAME VALUE, show NAME, pick PATH
        public void Execute(string line)
        {
            var words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (words[0])
                {
                    case "tap":
                        var element = Find(words[1]);
                        if (element is ButtonBase button)
                            button.OnClick();
                        else
                            ((UIElement)element).OnTap();
                        break;
                    case "select":
                        var list = (ListBox)Find(words[1]);
                        list.SelectedItem = list.ItemsSource.Cast<object>().ElementAt(int.Parse(words[2]));
                        break;
                    case "slide":
                        ((RangeBase)Find(words[1])).Value = double.Parse(words[2], CultureInfo.InvariantCulture);
                        break;
                    case "show":
                        Console.WriteLine(Show(Find(words[1])));
                        break;
                    case "pick":
                        if (FileOpenPicker.open == null)
                        {
                            Console.WriteLine("No file picker is open.");
                            break;
                        }
                        // The picker's FileTypeFilter is not applied here, so any existing file
                        // can be picked; on the phone the picker lists only files of the filter's
                        // types and hands the choice back through ContractActivated.
                        var file = StorageFile.GetFileFromPathAsync(line.Substring(5).Trim()).GetAwaiter().GetResult();
                        FileOpenPicker.open = null;
                        PhoneApplicationService.Current.OnContractActivated(new FileOpenPickerContinuationEventArgs(new[] { file }));
                        break;
                    default:
                        Console.WriteLine("Unknown command: " + words[0]);
                        break;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: " + ex.Message);
            }
        }

        object Find(string name)
        {
            return ((FrameworkElement)frame.Content).FindName(name) ?? throw new ArgumentException("No element named " + name);
        }

        // what the screen shows of an element
        static string Show(object element)
        {
            switch (element)
            {
                case TextBlock text:
                    return text.Text;
                case ToggleButton toggle:
                    return toggle.IsChecked == true ? "checked" : "unchecked";
                case ContentControl control:
                    return control.Content?.ToString();
                case ItemsControl items:
                    return string.Join("\n", items.ItemsSource?.Cast<object>().Select(item => items.ItemTemplate == null ? item.ToString() : string.Join(" | ", Texts(items.ItemTemplate.LoadContent(item)))) ?? new string[0]);
                case RangeBase range:
                    return range.Value.ToString(CultureInfo.InvariantCulture);
                default:
                    return ((UIElement)element).Visibility.ToString();
            }
        }

        static IEnumerable<string> Texts(object element)
        {
            if (element is TextBlock text)
                return new[] { text.Text };
            return element is Panel panel ? panel.Children.SelectMany(Texts) : new string[0];
        }
    }
}
