// Stand-in for the phone's pages, frame, navigation and lifetime service (Microsoft.Phone and the
// toolkit's TransitionFrame): only what src/ and its XAML use. It draws nothing.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Xml.Linq;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : UserControl
    {
        public NavigationService NavigationService { get; internal set; }
        public event EventHandler<CancelEventArgs> BackKeyPress;

        protected internal virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        protected internal virtual void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        protected internal virtual void OnBackKeyPress(CancelEventArgs e)
        {
        }

        internal void OnBackKey(CancelEventArgs e)
        {
            BackKeyPress?.Invoke(this, e);
            OnBackKeyPress(e);
        }
    }

    /// <summary>
    /// Creates the page that a XAML file's x:Class names and keeps the pages left behind in a
    /// back stack.
    /// </summary>
    public class PhoneApplicationFrame : ContentControl
    {
        private readonly List<(Uri Uri, PhoneApplicationPage Page)> backStack = new List<(Uri, PhoneApplicationPage)>();
        private readonly NavigationService service;
        private Uri source;

        public PhoneApplicationFrame()
        {
            service = new NavigationService(this);
            Application.Current.frame = Application.Current.frame ?? this;
        }

        public event EventHandler<NavigationEventArgs> Navigated;
        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        public bool CanGoBack => backStack.Count > 0;

        /// <summary>
        /// The uris of the open pages, the first page first.
        /// </summary>
        internal IEnumerable<Uri> Journal => backStack.Select(entry => entry.Uri).Append(source);

        /// <summary>
        /// This stub finishes navigating before it returns, including the old page's
        /// OnNavigatedFrom and the new page's OnNavigatedTo, Loaded and Navigated. Silverlight's
        /// frame navigates asynchronously and raises those events later.
        /// </summary>
        public bool Navigate(Uri source)
        {
            XElement xaml = Application.ReadXaml(source);
            if (xaml == null)
            {
                NavigationFailed?.Invoke(this, new NavigationFailedEventArgs(source, new FileNotFoundException("No page at " + source)));
                return false;
            }
            var page = (PhoneApplicationPage)Activator.CreateInstance(Application.Current.GetType().Assembly.GetType(Application.ClassOf(xaml), true));
            if (Content != null)
            {
                backStack.Add((this.source, (PhoneApplicationPage)Content));
            }
            Show(source, page);
            return true;
        }

        public void GoBack()
        {
            if (!CanGoBack)
            {
                throw new InvalidOperationException("No entries in the back stack to go back to.");
            }
            var entry = backStack[backStack.Count - 1];
            backStack.RemoveAt(backStack.Count - 1);
            Show(entry.Uri, entry.Page);
        }

        private void Show(Uri uri, PhoneApplicationPage page)
        {
            var args = new NavigationEventArgs(page, uri);
            (Content as PhoneApplicationPage)?.OnNavigatedFrom(args);
            Content = page;
            source = uri;
            page.NavigationService = service;
            page.OnNavigatedTo(args);
            page.OnLoaded();
            Navigated?.Invoke(this, args);
        }
    }

    public class TransitionFrame : PhoneApplicationFrame
    {
    }
}

namespace Microsoft.Phone.Shell
{
    public class PhoneApplicationService
    {
        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;
        public event EventHandler<ClosingEventArgs> Closing;

        internal void OnLaunching() => Launching?.Invoke(this, new LaunchingEventArgs());
        internal void OnActivated() => Activated?.Invoke(this, new ActivatedEventArgs());
        internal void OnDeactivated() => Deactivated?.Invoke(this, new DeactivatedEventArgs());
        internal void OnClosing() => Closing?.Invoke(this, new ClosingEventArgs());
    }

    public class LaunchingEventArgs : EventArgs
    {
    }

    public class ActivatedEventArgs : EventArgs
    {
    }

    public class DeactivatedEventArgs : EventArgs
    {
    }

    public class ClosingEventArgs : EventArgs
    {
    }
}

namespace System.Windows.Navigation
{
    public sealed class NavigationService
    {
        private readonly Microsoft.Phone.Controls.PhoneApplicationFrame frame;

        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame)
        {
            this.frame = frame;
        }

        public bool Navigate(Uri source) => frame.Navigate(source);

        public void GoBack() => frame.GoBack();
    }

    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(object content, Uri uri)
        {
            Content = content;
            Uri = uri;
        }

        public object Content { get; }
        public Uri Uri { get; }
    }

    public class NavigationFailedEventArgs : EventArgs
    {
        public NavigationFailedEventArgs(Uri uri, Exception exception)
        {
            Uri = uri;
            Exception = exception;
        }

        public Uri Uri { get; }
        public Exception Exception { get; }
        public bool Handled { get; set; }
    }
}
