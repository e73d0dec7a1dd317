// Stand-in for Silverlight's System.Windows on the phone: only what src/ and its XAML use. It draws
// nothing; Application.LoadComponent builds the embedded XAML onto its component.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using Microsoft.Phone.Controls;

namespace System.Windows
{
    public class Application
    {
        private static readonly XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";

        public static Application Current { get; private set; }

        public Interop.SilverlightHost Host { get; } = new Interop.SilverlightHost();
        public UIElement RootVisual { get; set; }
        public IList ApplicationLifetimeObjects { get; } = new List<object>();
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        /// <summary>
        /// The first frame the app creates, which the phone navigates.
        /// </summary>
        internal PhoneApplicationFrame frame;

        public Application()
        {
            Current = this;
        }

        internal bool OnUnhandledException(Exception e)
        {
            var args = new ApplicationUnhandledExceptionEventArgs(e);
            UnhandledException?.Invoke(this, args);
            return args.Handled;
        }

        /// <summary>
        /// "/Page.xaml" names a resource of the app, "/Assembly;component/Path" one of that assembly;
        /// null when there is none.
        /// </summary>
        internal static Stream GetResource(Uri uri)
        {
            string path = uri.OriginalString.TrimStart('/');
            Assembly assembly = Current.GetType().Assembly;
            int component = path.IndexOf(";component/");
            if (component >= 0)
            {
                assembly = Assembly.Load(path.Substring(0, component));
                path = path.Substring(component + 11);
            }
            return assembly.GetManifestResourceStream(path);
        }

        internal static XElement ReadXaml(Uri uri)
        {
            using (Stream stream = GetResource(uri))
            {
                return stream == null ? null : XElement.Load(stream);
            }
        }

        internal static string ClassOf(XElement xaml)
        {
            return (string)xaml.Attribute(x + "Class");
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XElement root = ReadXaml(resourceLocator) ?? throw new IOException("No XAML at " + resourceLocator);
            Build(component, root, component, (component as FrameworkElement)?.names ?? new Dictionary<string, object>());
        }

        private static object Create(XElement element, object component, Dictionary<string, object> names)
        {
            string ns = element.Name.NamespaceName;
            string name = (ns.StartsWith("clr-namespace:") ? ns.Substring(14).Split(';')[0] : "System.Windows.Controls") + "." + element.Name.LocalName;
            object created = Activator.CreateInstance(typeof(Application).Assembly.GetType(name, true));
            Build(created, element, component, names);
            return created;
        }

        /// <summary>
        /// Attributes set properties or hook events to the component's methods; markup extensions,
        /// attached properties and unknown attributes are passed over.
        /// </summary>
        private static void Build(object target, XElement element, object component, Dictionary<string, object> names)
        {
            Type type = target.GetType();
            foreach (XAttribute attribute in element.Attributes())
            {
                string name = attribute.Name.LocalName;
                if (attribute.Name.Namespace == x && name == "Name")
                {
                    names.Add(attribute.Value, target);
                }
                if (attribute.IsNamespaceDeclaration || attribute.Name.NamespaceName != "" || name.Contains('.') || attribute.Value.StartsWith("{"))
                {
                    continue;
                }
                EventInfo handler = type.GetEvent(name);
                PropertyInfo property = type.GetProperty(name);
                if (handler != null)
                {
                    handler.AddEventHandler(target, Delegate.CreateDelegate(handler.EventHandlerType, component, attribute.Value));
                }
                else if (property != null && property.CanWrite)
                {
                    property.SetValue(target, Parse(attribute.Value, property.PropertyType));
                }
            }
            foreach (XElement child in element.Elements())
            {
                string name = child.Name.LocalName;
                if (name.Contains('.'))
                {
                    if (type.GetProperty(name.Substring(name.IndexOf('.') + 1))?.GetValue(target) is IList items)
                    {
                        foreach (XElement item in child.Elements())
                        {
                            items.Add(Create(item, component, names));
                        }
                    }
                }
                else if (type.GetProperty("Children")?.GetValue(target) is IList children)
                {
                    children.Add(Create(child, component, names));
                }
                else
                {
                    type.GetProperty("Content").SetValue(target, Create(child, component, names));
                }
            }
        }

        private static object Parse(string value, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(Thickness))
            {
                // This stub needs all four comma-separated values for a Thickness. Silverlight's
                // XAML also accepts one value for all sides, or two for left/right and top/bottom.
                double[] v = Array.ConvertAll(value.Split(','), s => double.Parse(s, CultureInfo.InvariantCulture));
                return new Thickness(v[0], v[1], v[2], v[3]);
            }
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex)
        {
            ExceptionObject = ex;
        }

        public Exception ExceptionObject { get; }
        public bool Handled { get; set; }
    }

    public enum MessageBoxButton { OK }

    public enum MessageBoxResult { OK }

    /// <summary>
    /// Prints the message on standard output and answers OK.
    /// </summary>
    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            Console.WriteLine("message: " + messageBoxText);
            return MessageBoxResult.OK;
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            // Silverlight shows the caption as the dialog's title. This stub puts it in front of
            // the text on the same printed line.
            return Show(caption + ": " + messageBoxText);
        }
    }

    public struct Thickness
    {
        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }

        public override string ToString()
        {
            return string.Join(",", Left, Top, Right, Bottom);
        }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public class UIElement
    {
        public bool IsHitTestVisible { get; set; } = true;
        public event EventHandler<Input.MouseButtonEventArgs> MouseLeftButtonDown;

        /// <summary>
        /// This stub's body is empty, so no layout runs. In Silverlight this call brings the
        /// element's measure and arrange up to date.
        /// </summary>
        public void UpdateLayout()
        {
        }

        internal void OnMouseLeftButtonDown()
        {
            MouseLeftButtonDown?.Invoke(this, new Input.MouseButtonEventArgs());
        }
    }

    /// <summary>
    /// Nothing is laid out: ActualWidth is the Width that the XAML gives.
    /// </summary>
    public class FrameworkElement : UIElement
    {
        internal readonly Dictionary<string, object> names = new Dictionary<string, object>();

        public Thickness Margin { get; set; }
        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;
        public double ActualWidth => Width;
        public event EventHandler<RoutedEventArgs> Loaded;

        public object FindName(string name)
        {
            return names.TryGetValue(name, out object found) ? found : null;
        }

        internal void OnLoaded()
        {
            Loaded?.Invoke(this, new RoutedEventArgs());
        }
    }
}

namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        public Settings Settings { get; } = new Settings();
    }

    public class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }
}
