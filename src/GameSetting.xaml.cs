using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using System.Windows.Navigation;
using System.IO.IsolatedStorage;

namespace MyApp8
{
    public partial class GameSetting : PhoneApplicationPage
    {
        private App myApp = (App)Application.Current;
        public GameSetting()
        {
            InitializeComponent();
        }
        /// <summary>
        /// check box play backgroud music
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox1_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so a null state changes nothing.
            if (checkBox1.IsChecked == true)
            {
                myApp.isPlayMusic = true;
            }
            else if (checkBox1.IsChecked == false)
            {
                myApp.isPlayMusic = false;
            }

        }
        /// <summary>
        ///Check the box that the music is playing?
        /// </summary>
        /// <param name="e"></param>

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            // Reload saved data before showing it, so the box reflects the stored choice.
            myApp.LoadData();
            checkBox1.IsChecked = myApp.isPlayMusic;
        }
        /// <summary>
        /// Save the data in file
        /// </summary>
        /// <param name="e"></param>

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);
            // Saved as four comma-separated fields; only the first, the music flag, is set here,
            // and the other three are always written as 0.
            myApp.SaveData(myApp.isPlayMusic.ToString() + ',' + 0 +
                ',' + 0 + ',' + 0);
        }
    }
}
