// Stand-in for Silverlight's controls, media and input on the phone: only what src/ and its XAML use.
// It draws nothing and plays no sound; a MediaElement only keeps its state.
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
        public bool IsEnabled { get; set; } = true;
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }
    }

    public class UserControl : Control
    {
        public UIElement Content { get; set; }
    }

    public class Panel : FrameworkElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
    }

    public class Button : ButtonBase
    {
    }

    public class CheckBox : ToggleButton
    {
    }

    public class MediaElement : FrameworkElement
    {
        public MediaElementState CurrentState { get; private set; } = MediaElementState.Closed;
        public event EventHandler<RoutedEventArgs> MediaEnded;

        public void Play()
        {
            // This stub changes state at once, with no Source and no Opening step. Silverlight's
            // MediaElement changes state asynchronously and raises CurrentStateChanged.
            CurrentState = MediaElementState.Playing;
        }

        public void Stop()
        {
            CurrentState = MediaElementState.Stopped;
        }

        /// <summary>
        /// The track has played to its end.
        /// </summary>
        internal void OnMediaEnded()
        {
            Stop();
            MediaEnded?.Invoke(this, new RoutedEventArgs());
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
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class ToggleButton : ButtonBase
    {
        public bool? IsChecked { get; set; } = false;

        internal override void OnClick()
        {
            IsChecked = IsChecked != true;
            base.OnClick();
        }
    }
}

namespace System.Windows.Media
{
    public enum MediaElementState { Closed, Opening, Playing, Stopped }

    public class ImageSource
    {
    }
}

namespace System.Windows.Media.Imaging
{
    /// <summary>
    /// Fails at once when the uri names no embedded resource, so missing art shows.
    /// </summary>
    public class BitmapImage : ImageSource
    {
        public BitmapImage(Uri uriSource)
        {
            using (Stream stream = Application.GetResource(uriSource) ?? throw new FileNotFoundException("No image at " + uriSource))
            {
                UriSource = uriSource;
            }
        }

        public Uri UriSource { get; }
    }
}

namespace System.Windows.Input
{
    public class MouseButtonEventArgs : RoutedEventArgs
    {
    }
}

namespace System.Windows.Ink
{
    internal class Placeholder
    {
    }
}

namespace System.Windows.Media.Animation
{
    internal class Placeholder
    {
    }
}

namespace System.Windows.Documents
{
    internal class Placeholder
    {
    }
}
