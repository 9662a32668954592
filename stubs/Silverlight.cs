// Stand-in for the phone's Silverlight UI runtime: the elements, events and arguments that the
// app's page and App use, with their state and events as on the phone, and nothing drawn.
// Application.LoadComponent, which reads the XAML, is in stubs/Xaml.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Xml.Linq;
using Windows.Storage;

// Named by the page's usings; it uses none of their types.
namespace System.Runtime.InteropServices.WindowsRuntime { }
namespace System.Windows.Documents { }
namespace System.Windows.Ink { }
namespace System.Windows.Media.Animation { }
namespace System.Windows.Shapes { }

namespace System.Windows
{
    public enum Visibility { Visible, Collapsed }

    public class RoutedEventArgs : EventArgs { }

    public class ExceptionRoutedEventArgs : RoutedEventArgs { }

    public class RoutedPropertyChangedEventArgs<T> : RoutedEventArgs
    {
        public RoutedPropertyChangedEventArgs(T newValue)
        {
            NewValue = newValue;
        }

        public T NewValue { get; }
    }

    public static class MessageBox
    {
        /// <summary>
        /// Prints the text and returns at once, whereas the phone shows a modal box that waits
        /// until it is dismissed and returns a MessageBoxResult.
        /// </summary>
        public static void Show(string messageBoxText)
        {
            Console.WriteLine("MessageBox: " + messageBoxText);
        }
    }

    public class UIElement
    {
        public Visibility Visibility { get; set; }
        public event EventHandler<Input.GestureEventArgs> Tap;

        internal void OnTap()
        {
            Tap?.Invoke(this, new Input.GestureEventArgs());
        }
    }

    public class FrameworkElement : UIElement
    {
        // the names that LoadComponent found in this element's XAML
        internal Dictionary<string, object> names = new Dictionary<string, object>();

        public FrameworkElement Parent { get; internal set; }
        public event EventHandler<RoutedEventArgs> Loaded;

        public object FindName(string name)
        {
            return names.TryGetValue(name, out object element) ? element : null;
        }

        internal void OnLoaded()
        {
            Loaded?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class DataTemplate
    {
        // the template's element, created anew for each item that it shows
        internal XElement content;

        internal object LoadContent(object dataContext)
        {
            return Xaml.Create(content, null, null, dataContext);
        }
    }

    public partial class Application
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }
        public UIElement RootVisual { get; set; }
        public IList ApplicationLifetimeObjects { get; } = new List<object>();
    }
}

namespace System.Windows.Input
{
    public class GestureEventArgs : RoutedEventArgs { }
}

namespace System.Windows.Media
{
    public enum MediaElementState { Closed, Playing, Paused, Stopped }
}

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs { }
}

namespace System.Windows.Controls
{
    public class SelectionChangedEventArgs : RoutedEventArgs { }

    public class Control : FrameworkElement { }

    public class ContentControl : Control
    {
        public object Content { get; set; }
    }

    public class Page : ContentControl
    {
        protected virtual void OnNavigatedTo(Navigation.NavigationEventArgs e) { }

        internal void NavigatedTo(Navigation.NavigationEventArgs e)
        {
            OnNavigatedTo(e);
        }
    }

    public class Panel : FrameworkElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();
    }

    public class StackPanel : Panel { }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class Button : Primitives.ButtonBase { }

    public class RadioButton : Primitives.ToggleButton
    {
        // a click checks a radio button; it is unchecked when another of its group is checked
        internal override void OnClick()
        {
            IsChecked = true;
            RaiseClick();
        }

        internal override void OnCheckedChanged()
        {
            // Grouping here is by parent panel only, with no GroupName, which on the phone can
            // group radio buttons across panels.
            if (IsChecked == true && Parent is Panel group)
                foreach (var other in group.Children.OfType<RadioButton>().Where(r => r != this))
                    other.IsChecked = false;
            base.OnCheckedChanged();
        }
    }

    public class ItemsControl : Control
    {
        public IEnumerable ItemsSource { get; set; }
        public DataTemplate ItemTemplate { get; set; }
    }

    public class ListBox : ItemsControl
    {
        object selectedItem;

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public object SelectedItem
        {
            get { return selectedItem; }
            set
            {
                if (Equals(selectedItem, value))
                    return;
                selectedItem = value;
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
            }
        }
    }

    public class ProgressBar : Primitives.RangeBase
    {
        public bool IsIndeterminate { get; set; }
    }

    public class Slider : Primitives.RangeBase { }

    public class MediaElement : FrameworkElement
    {
        Uri source;

        public MediaElementState CurrentState { get; private set; } = MediaElementState.Closed;
        public event EventHandler<RoutedEventArgs> CurrentStateChanged;
        public event EventHandler<ExceptionRoutedEventArgs> MediaFailed;

        // A file that is there plays at once, and goes on playing until it is stopped: nothing
        // is decoded, so the stand-in never reaches the end of the media.
        public Uri Source
        {
            get { return source; }
            set
            {
                source = value;
                if (File.Exists(PhoneDrive.Map(value.OriginalString)))
                    SetState(MediaElementState.Playing);
                else
                    MediaFailed?.Invoke(this, new ExceptionRoutedEventArgs());
            }
        }

        public void Stop()
        {
            SetState(MediaElementState.Stopped);
        }

        void SetState(MediaElementState state)
        {
            CurrentState = state;
            CurrentStateChanged?.Invoke(this, new RoutedEventArgs());
        }
    }
}

namespace System.Windows.Controls.Primitives
{
    public class ButtonBase : ContentControl
    {
        public event EventHandler<RoutedEventArgs> Click;

        internal virtual void OnClick()
        {
            RaiseClick();
        }

        protected void RaiseClick()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class ToggleButton : ButtonBase
    {
        bool? isChecked = false;

        public event EventHandler<RoutedEventArgs> Checked;
        public event EventHandler<RoutedEventArgs> Unchecked;

        public bool? IsChecked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                OnCheckedChanged();
            }
        }

        internal virtual void OnCheckedChanged()
        {
            (IsChecked == true ? Checked : Unchecked)?.Invoke(this, new RoutedEventArgs());
        }

        internal override void OnClick()
        {
            IsChecked = IsChecked != true;
            RaiseClick();
        }
    }

    public class RangeBase : Control
    {
        double value;

        public double Minimum { get; set; }
        public double Maximum { get; set; } = 1;
        public event EventHandler<RoutedPropertyChangedEventArgs<double>> ValueChanged;

        public double Value
        {
            get { return value; }
            set
            {
                // Value is not kept between Minimum and Maximum here, unlike Silverlight's
                // RangeBase, which coerces it into that range.
                if (this.value == value)
                    return;
                this.value = value;
                ValueChanged?.Invoke(this, new RoutedPropertyChangedEventArgs<double>(value));
            }
        }
    }
}
