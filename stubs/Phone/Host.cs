// Stand-in for the phone itself: it launches the app, lets time pass on the timers' clock and passes
// on taps, the Back and Start keys and the end of a track. Nothing is drawn; `show` prints the page.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Navigation;
using System.Windows.Threading;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace Phone
{
    public class Host
    {
        private readonly Func<Application> create;
        private PhoneApplicationFrame frame;
        private List<Uri> tombstone;

        public Host(Func<Application> create)
        {
            this.create = create;
        }

        public PhoneApplicationPage Page => (PhoneApplicationPage)frame.Content;

        public bool Closed { get; private set; }

        /// <summary>
        /// Creates the app, raises Launching and shows the first page.
        /// </summary>
        public void Launch()
        {
            Run(() =>
            {
                Start().OnLaunching();
                frame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
            });
        }

        /// <summary>
        /// One command: tap NAME, wait MS, back, ended NAME, deactivate, activate or show.
        /// </summary>
        public void Run(string command)
        {
            string[] words = command.Trim().Split(' ', 2);
            string name = words.Length > 1 ? words[1] : null;
            Run(() =>
            {
                switch (words[0])
                {
                    case "tap":
                        object element = Page.FindName(name);
                        if (element is ButtonBase button)
                        {
                            button.OnClick();
                        }
                        else if (element is UIElement touched)
                        {
                            touched.OnMouseLeftButtonDown();
                        }
                        else
                        {
                            Console.WriteLine("no element named " + name);
                        }
                        break;
                    case "wait":
                        DispatcherTimer.Advance(TimeSpan.FromMilliseconds(int.Parse(name)));
                        break;
                    case "back":
                        Back();
                        break;
                    case "ended":
                        ((MediaElement)Page.FindName(name)).OnMediaEnded();
                        break;
                    case "deactivate":
                        Page.OnNavigatedFrom(new NavigationEventArgs(null, new Uri("app://external/")));
                        Service.OnDeactivated();
                        DispatcherTimer.StopAll();
                        tombstone = frame.Journal.ToList();
                        break;
                    case "activate":
                        Start().OnActivated();
                        // Navigates to every saved uri in turn, so each page of the back stack is
                        // created at once. After tombstoning, the phone recreates only the page on
                        // top.
                        tombstone.ForEach(uri => frame.Navigate(uri));
                        break;
                    case "show":
                        Show();
                        break;
                    case "":
                        break;
                    default:
                        Console.WriteLine("unknown command: " + command);
                        break;
                }
            });
        }

        private static PhoneApplicationService Service => Application.Current.ApplicationLifetimeObjects.OfType<PhoneApplicationService>().Single();

        private PhoneApplicationService Start()
        {
            DispatcherTimer.StopAll();
            create();
            frame = Application.Current.frame;
            frame.Navigated += (sender, e) => Console.WriteLine("page: " + e.Content.GetType().FullName);
            return Service;
        }

        /// <summary>
        /// An exception out of the app goes to Application.UnhandledException; unhandled, it ends the host.
        /// </summary>
        private static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e) when (!Application.Current.OnUnhandledException(e))
            {
                throw;
            }
        }

        private void Back()
        {
            var args = new CancelEventArgs();
            Page.OnBackKey(args);
            if (args.Cancel)
            {
                return;
            }
            if (frame.CanGoBack)
            {
                frame.GoBack();
                return;
            }
            Service.OnClosing();
            DispatcherTimer.StopAll();
            Closed = true;
            Console.WriteLine("closed");
        }

        private void Show()
        {
            Console.WriteLine(Page.GetType().FullName);
            foreach (KeyValuePair<string, object> named in Page.names)
            {
                var element = (FrameworkElement)named.Value;
                string line = named.Key + " " + element.GetType().Name + " " + element.Margin + " " + element.Width + "x" + element.Height;
                if (element is TextBlock text)
                {
                    line += " Text=" + text.Text;
                }
                if (element is ContentControl control)
                {
                    line += " Content=" + control.Content;
                }
                if (element is ToggleButton toggle)
                {
                    line += " IsChecked=" + toggle.IsChecked;
                }
                if (element is MediaElement media)
                {
                    line += " CurrentState=" + media.CurrentState;
                }
                if (element is Panel panel)
                {
                    line += " Children=" + panel.Children.Count;
                }
                Console.WriteLine(line);
            }
        }
    }
}
