using System;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

using System.IO.IsolatedStorage;
using System.IO;

namespace MyApp8
{
    public partial class App : Application
    {
        //保存每次游戏结束后的游戏状态
        public bool isPlayMusic = false;//背景音乐
        /// <summary>
        /// Progress handed between GamePage visits and written to gamesetting.txt.
        /// </summary>
        public long gameScore = 0;
        public double tankMoveY = 0;
        public int fireType = 0;

        /// <summary>
        /// One line in the file: music flag, score, tank lift, weapon level, joined by commas.
        /// </summary>
        string isoFileName = "gamesetting.txt";//游戏状态

        /// <summary>
        /// Provides easy access to the root frame of the Phone Application.
        /// </summary>
        /// <returns>The root frame of the Phone Application.</returns>
        public PhoneApplicationFrame RootFrame { get; private set; }

        /// <summary>
        /// Constructor for the Application object.
        /// </summary>
        public App()
        {
            // Global handler for uncaught exceptions.
            UnhandledException += Application_UnhandledException;

            // Show graphics profiling information while debugging.
            if (Debugger.IsAttached)
            {
                // Display the current frame rate counters.
                Application.Current.Host.Settings.EnableFrameRateCounter = true;
            }

            // Standard Silverlight initialization
            InitializeComponent();

            // Standard Windows Phone initialization
            InitializePhoneApplication();
        }
        /// <summary>
        /// Rewrites the state file with one line; an empty string writes nothing.
        /// </summary>
        public void SaveData(string isoContent)
        {
            if (isoContent != "")
            {
                try
                {
                    using (IsolatedStorageFile isoFile = IsolatedStorageFile.GetUserStoreForApplication())
                    {
                        if (!isoFile.FileExists(this.isoFileName))
                        {
                            isoFile.CreateFile(this.isoFileName).Dispose();
                        }
                        // OpenOrCreate does not truncate, so a shorter line leaves old trailing
                        // bytes after it, though LoadData reads only the first line.
                        using (IsolatedStorageFileStream stream = isoFile.OpenFile(this.isoFileName, FileMode.OpenOrCreate))
                        {
                            StreamWriter writer = new StreamWriter(stream);
                            writer.WriteLine(isoContent);
                            writer.Close();
                        }
                    }
                }
                catch (IsolatedStorageException e)
                {
                    // A storage failure is shown to the player and the save is skipped.
                    MessageBox.Show(e.ToString());
                }
            }
        }
        /// <summary>
        /// Reads the first line of the state file, or passes null when it is missing or unreadable.
        /// </summary>
        public void LoadData()
        {
            string isoContent = null;//这里是string不是String
            try
            {
                using (IsolatedStorageFile isoFile = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    if (isoFile.FileExists(this.isoFileName))
                    {
                        using (IsolatedStorageFileStream isoStream = isoFile.OpenFile(this.isoFileName, FileMode.Open))
                        {
                            StreamReader reader = new StreamReader(isoStream);
                            isoContent = reader.ReadLine();
                            reader.Close();
                        }
                    }
                }
            }
            catch (IsolatedStorageException e)
            {
                Debug.WriteLine(e.ToString());
            }
            PutLoadData(isoContent);
        }
        /// <summary>
        /// Null means no saved file: defaults with music on. A malformed line resets progress but
        /// keeps the music flag as parsed or as before.
        /// </summary>
        private void PutLoadData(string isoContent)
        {
            try
            {
                if (isoContent != null)
                {
                    string[] data = isoContent.Split(',');
                    // Matches bool.ToString output, which SaveData writes as "True" or "False".
                    if (data[0].Equals("True"))
                    {
                        this.isPlayMusic = true;
                    }
                    else
                    {
                        this.isPlayMusic = false;
                    }
                    this.gameScore = long.Parse(data[1]);
                    this.tankMoveY = double.Parse(data[2], CultureInfo.InvariantCulture);
                    this.fireType = Int32.Parse(data[3]);
                }
                else
                {
                    this.isPlayMusic = true;
                    this.gameScore = 0;
                    this.tankMoveY = 0.0;
                    this.fireType = 0;
                }
            }
            catch (Exception e)
            {
                this.gameScore = 0;
                this.tankMoveY = 0.0;
                this.fireType = 0;
                Debug.WriteLine("==========App LoadData Exception==========\n" + e.ToString());
            }
        }

        // Code to execute when the application is launching (eg, from Start)
        // This code will not execute when the application is reactivated
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
            // Both fresh launch and reactivation reload from storage, so the file is the single
            // source of state.
            this.LoadData();
        }

        // Code to execute when the application is activated (brought to foreground)
        // This code will not execute when the application is first launched
        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
            this.LoadData();
        }

        // Code to execute when the application is deactivated (sent to background)
        // This code will not execute when the application is closing
        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
            // Saves the App copy, which GamePage refreshes in OnNavigatedFrom.
            this.SaveData(
                this.isPlayMusic.ToString() + ','
                + this.gameScore.ToString() + ','
                + this.tankMoveY.ToString(CultureInfo.InvariantCulture) + ','
                + this.fireType.ToString()
            );
        }

        // Code to execute when the application is closing (eg, user hit Back)
        // This code will not execute when the application is deactivated
        private void Application_Closing(object sender, ClosingEventArgs e)
        {
            this.SaveData(
                this.isPlayMusic.ToString() + ','
                + this.gameScore.ToString() + ','
                + this.tankMoveY.ToString(CultureInfo.InvariantCulture) + ','
                + this.fireType.ToString()
            );
        }

        // Code to execute if a navigation fails
        private void RootFrame_NavigationFailed(object sender, System.Windows.Navigation.NavigationFailedEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                //像VS打开时遇到异常行为进度中断
                // A navigation has failed; break into the debugger
                Debugger.Break();
            }
        }

        // Code to execute on Unhandled Exceptions
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                // An unhandled exception has occurred; break into the debugger
                Debugger.Break();
            }
        }

        #region Phone application initialization

        // Avoid double-initialization
        private bool phoneApplicationInitialized = false;

        // Do not add any additional code to this method
        private void InitializePhoneApplication()
        {
            if (phoneApplicationInitialized)
                return;

            // Create the frame but don't set it as RootVisual yet; this allows the splash
            // screen to remain active until the application is ready to render.
            RootFrame = new TransitionFrame();
            RootFrame.Navigated += CompleteInitializePhoneApplication;

            // Handle navigation failures
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;

            // Ensure we don't initialize again
            phoneApplicationInitialized = true;
        }

        // Do not add any additional code to this method
        private void CompleteInitializePhoneApplication(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            // Set the root visual to allow the application to render
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            // Remove this handler since it is no longer needed
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }

        #endregion
    }
}
