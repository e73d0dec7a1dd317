/*
 * Menu page whose three buttons open the game, settings and help pages by relative URIs.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
namespace MyApp8
{
    public partial class MainPage : PhoneApplicationPage
    {
        public MainPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Page paths are relative to the app, e.g. "/GamePage.xaml".
        /// </summary>
        private void NavigateTo(string page)
        {
            this.NavigationService.Navigate(new System.Uri(page, System.UriKind.Relative));
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            NavigateTo("/GamePage.xaml");
        }

        private void button2_Click(object sender, RoutedEventArgs e)
        {
            NavigateTo("/GameSetting.xaml");
        }

        private void button3_Click(object sender, RoutedEventArgs e)
        {
            NavigateTo("/GameHelp.xaml");//游戏帮助
        }
    }
}
