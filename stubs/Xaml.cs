// Stand-in for the phone's XAML reader: Application.LoadComponent reads a page's XAML, embedded
// in the assembly, creates its elements, sets the attributes it understands, names them for
// FindName and wires each event attribute to the page's handler of that name.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace System.Windows
{
    public partial class Application
    {
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string uri = resourceLocator.OriginalString;
            string resource = uri.Substring(uri.IndexOf("component/") + "component/".Length);
            var root = XElement.Load(component.GetType().Assembly.GetManifestResourceStream(resource));
            var names = component is FrameworkElement element ? element.names : new Dictionary<string, object>();
            Xaml.Fill(component, root, component, names, null);
        }
    }

    internal static class Xaml
    {
        static readonly XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
        static readonly string[] presentation = { "System.Windows.Controls", "System.Windows.Controls.Primitives", "System.Windows" };

        // Creates the element that e describes. Bindings ({Binding name}) take their value from
        // dataContext, the item that a template shows.
        internal static object Create(XElement e, object page, Dictionary<string, object> names, object dataContext)
        {
            string ns = e.Name.NamespaceName;
            var namespaces = ns.StartsWith("clr-namespace:") ? new[] { ns.Substring("clr-namespace:".Length).Split(';')[0] } : presentation;
            Type type = namespaces.Select(n => typeof(Xaml).Assembly.GetType(n + "." + e.Name.LocalName)).FirstOrDefault(t => t != null);
            if (type == null)
                throw new InvalidOperationException("Unknown element " + e.Name.LocalName);
            object o = Activator.CreateInstance(type);
            if (o is DataTemplate template)
                template.content = e.Elements().Single();
            else
                Fill(o, e, page, names, dataContext);
            return o;
        }

        internal static void Fill(object o, XElement e, object page, Dictionary<string, object> names, object dataContext)
        {
            foreach (var a in e.Attributes())
            {
                if (a.IsNamespaceDeclaration || a.Name == x + "Class")
                    continue;
                if (a.Name == x + "Name")
                {
                    names[a.Value] = o;
                    continue;
                }
                var ev = o.GetType().GetEvent(a.Name.LocalName);
                if (ev != null)
                {
                    var handler = page.GetType().GetMethod(a.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (handler == null)
                        throw new InvalidOperationException(page.GetType().Name + " has no handler " + a.Value + " for " + a.Name.LocalName);
                    ev.AddEventHandler(o, handler.CreateDelegate(ev.EventHandlerType, page));
                    continue;
                }
                var property = o.GetType().GetProperty(a.Name.LocalName);
                // An attribute with no matching property is skipped here, whereas the phone's XAML
                // parser fails on it.
                if (property == null)
                    continue;
                Type t = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                object value;
                // Only {Binding Name} on the template's item is read, and its value is set as
                // text, whereas the phone's bindings follow paths and convert the value to the
                // property's type.
                if (a.Value.StartsWith("{Binding "))
                    value = dataContext.GetType().GetProperty(a.Value.Substring("{Binding ".Length).TrimEnd('}')).GetValue(dataContext)?.ToString();
                else if (t.IsEnum)
                    value = Enum.Parse(t, a.Value);
                else if (t == typeof(object))
                    value = a.Value;
                else
                    value = Convert.ChangeType(a.Value, t, CultureInfo.InvariantCulture);
                property.SetValue(o, value);
            }

            // A child is a property element (ListBox.ItemTemplate), else it goes to the
            // element's Children or Content.
            foreach (var c in e.Elements())
            {
                int dot = c.Name.LocalName.IndexOf('.');
                var property = o.GetType().GetProperty(dot >= 0 ? c.Name.LocalName.Substring(dot + 1) : "Children") ?? o.GetType().GetProperty("Content");
                var children = dot >= 0 ? c.Elements() : new[] { c };
                foreach (var child in children.Select(ce => Create(ce, page, names, dataContext)))
                {
                    if (child is FrameworkElement element)
                        element.Parent = o as FrameworkElement;
                    if (property.GetValue(o) is IList list)
                        list.Add(child);
                    else
                        property.SetValue(o, child);
                }
            }
        }
    }
}
