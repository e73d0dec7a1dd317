using System.Windows.Controls;
using Xunit;

namespace MyApp8.Tests
{
    public class AppTests : PhoneTest
    {
        [Fact]
        public void LaunchWithNoSavedFileShowsTheMenuWithMusicOn()
        {
            Launch(null);

            Assert.IsType<MainPage>(host.Page);
            // The frame prints the full type name of each page it navigates to, so the first
            // navigation at launch shows up in the output.
            Assert.Contains("page: MyApp8.MainPage", Output);
            Assert.True(App.isPlayMusic);
            Assert.Equal(0, App.gameScore);
        }

        [Fact]
        public void MenuButtonsOpenTheirPagesBackReturnsAndBackOnTheMenuClosesSavingTheState()
        {
            Launch("False,5,0.5,2");

            Run("tap button1");
            Assert.IsType<GamePage>(host.Page);
            Run("back", "tap button2");
            Assert.IsType<GameSetting>(host.Page);
            Run("back", "tap button3");
            Assert.IsType<GameHelp>(host.Page);
            Run("back");
            Assert.IsType<MainPage>(host.Page);

            // The expected False,0,0,0 keeps the music flag and zeroes the progress, because going
            // into the game page and back has already wiped 5, 0.5 and 2.
            Store(null);
            Run("back");
            Assert.True(host.Closed);
            Assert.EndsWith("closed\n", Output);
            Assert.Equal("False,0,0,0", Stored());
        }

        [Fact]
        public void HelpOpensWithItsImagesAndTexts()
        {
            Launch(null);
            Run("tap button3");

            Assert.IsType<GameHelp>(host.Page);
            Assert.Equal(60, Named<Image>("image55").Width);
            Assert.Equal("The game ends when a star hits you.", Named<TextBlock>("textBlock4").Text);
        }

        [Fact]
        public void SettingsShowTheStoredChoiceAndATapIsSavedOnLeaving()
        {
            Launch("False,0,0,0");
            Run("tap button2");
            Assert.False(Named<CheckBox>("checkBox1").IsChecked);

            // The tap turns the check box from false to true, and leaving with back writes True
            // into the first field.
            Run("tap checkBox1", "back");
            Assert.Equal("True,0,0,0", Stored());

            // Launching again from what was stored shows that the choice survives a restart and is
            // shown on the settings page.
            Launch(Stored());
            Assert.True(App.isPlayMusic);
            Run("tap button2");
            Assert.True(Named<CheckBox>("checkBox1").IsChecked);
        }

        [Fact]
        public void AMalformedLineResetsProgressKeepingMusicAndAnEmptySaveWritesNothing()
        {
            // x is not a number, so score and fire type fall back to 0, while the first field
            // still turns music off.
            Launch("False,12,x,2");

            Assert.False(App.isPlayMusic);
            Assert.Equal(0, App.gameScore);
            Assert.Equal(0, App.fireType);

            App.SaveData("");
            Assert.Equal("False,12,x,2", Stored());
        }
    }
}
