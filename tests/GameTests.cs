using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Xunit;

namespace MyApp8.Tests
{
    public class GameTests : PhoneTest
    {
        private Thickness Plane => Named<Image>("image1").Margin;

        /// <summary>
        /// Lets time pass a second at a time until the game is over, for at most an hour.
        /// </summary>
        private void PlayUntilGameOver()
        {
            // The loop stops as soon as the page is no longer a GamePage. The cap of 3600 waits
            // keeps an endless game from hanging the run; the test then fails on the assertion
            // below.
            for (int second = 0; second < 3600 && host.Page is GamePage; second++)
            {
                Run("wait 1000");
            }
            Assert.IsType<MainPage>(host.Page);
            // Game over resets all three progress values to zero.
            Assert.Equal((0, 0.0, 0), (App.gameScore, App.tankMoveY, App.fireType));
        }

        [Fact]
        public void BulletsHitTheMovingTankAndScoreByLevel()
        {
            Launch("True,0,0,3");
            Run("tap button1", "wait 5000");

            // score > 0 means at least one hit; score % 10 == 0 holds only when every hit adds a
            // multiple of 10.
            long score = long.Parse(Named<TextBlock>("tbl_score").Text);
            Assert.True(score > 0 && score % 10 == 0);
            // This is the tank's starting margin, so inequality here shows that it moved during
            // the five seconds.
            Assert.NotEqual(new Thickness(0, 20, 356, 520), Named<Image>("image2").Margin);
            Assert.True(Named<Grid>("ContentPanel").Children.Count > 2);
            // After a deactivate, App.gameScore holds the score the page showed.
            Run("deactivate");
            Assert.Equal(score, App.gameScore);
        }

        [Fact]
        public void ArrowsMoveThePlaneByLevelAndSnapFlushAtTheEdges()
        {
            Launch("True,0,0,3");
            Run("tap button1", "tap image3");
            // The two horizontal margins always add up to 376. So 163 is 25 left of the middle,
            // 188: one step at level 3.
            Assert.Equal(new Thickness(163, 510, 213, 10), Plane);

            // Eight more steps of 25 from 163 would reach -37, so the plane stops flush at Left 0;
            // sixteen right taps likewise stop it flush at Right 0.
            Run(Enumerable.Repeat("tap image3", 8).ToArray());
            Assert.Equal(new Thickness(0, 510, 376, 10), Plane);
            Run(Enumerable.Repeat("tap image4", 16).ToArray());
            Assert.Equal(new Thickness(376, 510, 0, 10), Plane);
        }

        /// <summary>
        /// Whether the plane, tapped flush left and then right place times, catches the star in the
        /// next second.
        /// </summary>
        private static bool Catches(int place, Thickness star)
        {
            // After 16 taps left the plane is flush at Left 0, and each right tap adds 25. The
            // value is capped at 376: place 16 gives 400, which becomes 376.
            double left = Math.Min(25 * place, 376);
            // A star counts as caught when its Bottom is at most 100 and either its Left lies in
            // the plane's 80-wide span or its Right lies in the matching span, from 376 - left to
            // 456 - left.
            return star.Bottom <= 100 && (star.Left >= left && star.Left <= left + 80 || star.Right >= 376 - left && star.Right <= 456 - left);
        }

        /// <summary>
        /// The plane catches no star unless one before it stays, so the level stays 3 until then,
        /// and waits near the middle, away from the first star that stays, for one behind it.
        /// </summary>
        private static int Place(List<Thickness> stars, int middle)
        {
            // Tries all 17 places, 0 through 16. Among the safe ones it prefers, in order: a place
            // that catches a star behind the first one that stays, then a place away from that
            // first star, then the place nearest to middle.
            return Enumerable.Range(0, 17).Select(place =>
            {
                // stays is the first star in list order that this place would not catch and that
                // still has Bottom 10 or more. The stars before it are either caught or at the
                // bottom.
                int stays = stars.FindIndex(star => !Catches(place, star) && star.Bottom >= 10);
                // If no star stays, every star counts as before it, so behind is empty and good
                // and away are false.
                stays = stays < 0 ? stars.Count : stays;
                var behind = stars.Skip(stays);
                // A place is safe when it catches none of the stars before the first that stays,
                // so no catch happens without a staying star ahead of it.
                bool safe = !stars.Take(stays).Any(star => Catches(place, star));
                // away means the place lies at least 100 horizontally from the first star that
                // stays.
                bool away = behind.Any() && Math.Abs(25 * place - behind.First().Left) >= 100;
                return (place, safe, good: behind.Any(star => Catches(place, star)), away);
            }).Where(p => p.safe).OrderByDescending(p => p.good).ThenByDescending(p => p.away).ThenBy(p => Math.Abs(p.place - middle)).First().place;
        }

        [Fact]
        public void AStarCaughtBehindAnotherSetsTheLevelAndEveryOtherStarKeepsFalling()
        {
            Image caught = null;
            // Up to three games are played, with 8, 9 and 7 as the middle place, in case a game
            // ends before a star is caught behind another.
            for (int attempt = 0; caught == null && attempt < 3; attempt++)
            {
                Launch("True,0,0,3");
                Run("tap button1");
                var stars = Named<Grid>("grid_star").Children;
                for (int second = 0; second < 3600 && caught == null && host.Page is GamePage; second++)
                {
                    // Each star's margin is copied before the wait, so its move can be compared
                    // afterwards.
                    var before = stars.Cast<Image>().Select(star => (star, star.Margin)).ToList();
                    int place = Place(before.Select(s => s.Margin).ToList(), new[] { 8, 9, 7 }[attempt]);
                    // Sixteen left taps put the plane flush left wherever it was (16 × 25 = 400 ≥
                    // 376). Then place right taps set Left to 25 * place, as Catches assumes.
                    Run(Enumerable.Repeat("tap image3", 16).Concat(Enumerable.Repeat("tap image4", place)).ToArray());
                    Run("wait 1000");
                    for (int i = 0; i < before.Count; i++)
                    {
                        (Image star, Thickness margin) = before[i];
                        if (!stars.Contains(star))
                        {
                            // A star that vanished counts only if its Bottom was still 10 or more,
                            // so it did not fall out, and some star before it in the list is still
                            // there.
                            caught = margin.Bottom >= 10 && before.Take(i).Any(s => stars.Contains(s.star)) ? star : caught;
                        }
                        else if (host.Page is GamePage)
                        {
                            // Every star still present fell exactly 10 during the second.
                            Assert.Equal(margin.Top + 10, star.Margin.Top);
                        }
                    }
                }
            }
            Assert.NotNull(caught);

            Run("deactivate");
            string file = ((BitmapImage)caught.Source).UriSource.OriginalString.Split('/').Last();
            // The caught star's file name sets the level: star.png gives 0, and any other name
            // gives the digit that is its fifth character.
            Assert.Equal(file == "star.png" ? 0 : file[4] - '0', App.fireType);
        }

        [Fact]
        public void AShellOnThePlaneEndsTheGame()
        {
            Launch(null);
            Run("tap button1");

            PlayUntilGameOver();
            Assert.Contains("message: GAME OVER: 您的得分：", Output);
        }

        [Fact]
        public void TheTankAtTheBottomEndsTheGame()
        {
            Launch("True,7,50,0");
            Run("tap button1");

            PlayUntilGameOver();
            // The score 7 from the saved line is the score the message reports.
            Assert.Contains("message: GAME OVER: 您的得分为：7", Output);
        }

        [Fact]
        public void BackWipesProgressAndStopsTheTimers()
        {
            Launch("True,5,0.5,2");
            Run("tap button1", "wait 1000");
            var bullets = Named<Grid>("ContentPanel").Children;
            int count = bullets.Count;

            // Five seconds pass after back, yet the old page's grid gets no new bullets, so its
            // timers no longer run.
            Run("back", "wait 5000");
            Assert.IsType<MainPage>(host.Page);
            Assert.Equal((0, 0.0, 0), (App.gameScore, App.tankMoveY, App.fireType));
            Assert.Equal(count, bullets.Count);
        }

        [Fact]
        public void StartKeyKeepsProgressAndActivateResumesIt()
        {
            Launch("True,0,0,2");
            Run("tap button1", "wait 5000", "deactivate");
            var kept = (App.gameScore, App.tankMoveY, App.fireType);
            // Five seconds at level 2 have scored and moved the tank down.
            Assert.True(kept.gameScore > 0 && kept.tankMoveY > 0);

            Run("activate");
            Assert.Equal(kept.gameScore.ToString(), Named<TextBlock>("tbl_score").Text);
            Run("tap image4");
            // At level 2 a step is 20, so one right tap from the middle gives 188 + 20 = 208. The
            // resumed game uses the saved level.
            Assert.Equal(208, Plane.Left);
            Run("deactivate");
            Assert.Equal(kept, (App.gameScore, App.tankMoveY, App.fireType));

            // A comma for the decimal point leaves the saved line's fields as they are.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            Run("activate", "deactivate", "activate");
            Assert.Equal(kept, (App.gameScore, App.tankMoveY, App.fireType));
        }

        [Fact]
        public void MusicPlaysAndLoopsOnlyWhenOn()
        {
            Launch(null);
            // With music on, a track that ends is started again, so the state is Playing and not
            // Stopped.
            Run("tap button1", "ended media_bg");
            Assert.Equal(MediaElementState.Playing, Named<MediaElement>("media_bg").CurrentState);

            Launch("False,0,0,0");
            Run("tap button1");
            // With music off, media_bg is never played, so it stays Closed; an end event then only
            // stops it.
            Assert.Equal(MediaElementState.Closed, Named<MediaElement>("media_bg").CurrentState);
            Run("ended media_bg");
            Assert.Equal(MediaElementState.Stopped, Named<MediaElement>("media_bg").CurrentState);
        }
    }
}
