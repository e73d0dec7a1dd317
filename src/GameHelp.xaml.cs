/*
 * Code-behind for a phone page that only loads its XAML-declared content and adds no state or
 * handlers.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
namespace MyApp8
{
    /// <summary>
    /// The game help page
    /// </summary>
    public partial class GameHelp : PhoneApplicationPage
    {
        public GameHelp()
        {
            InitializeComponent();
        }
    }
}
