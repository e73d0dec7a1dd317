/*
 * Runs the game screen: the player's image1 fires shots upward at image2, a tank that bounces
 * sideways and drifts down, while the tank fires back and stars fall. A 100 ms timer adds and
 * moves player shots and moves the tank; a one-second timer moves stars, maybe adds a tank shot
 * and moves tank shots. Each shot or star is kept in a list, and its Image is added to a panel in
 * the same order, so list and child indexes are removed together. Score, tank drift and fire type
 * are loaded from App when the page loads, and written back and saved when it is left.
 */
using Microsoft.Phone.Controls;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace MyApp8
{
    public partial class GamePage : PhoneApplicationPage
    {
        /// <summary>
        /// Current weapon level, 0 to 3. It indexes PLANE_MOVE_PLUS, picks each new PlaneFire's
        /// image and score, and at FIRE3 makes tank shots harmless, so it must stay in that range.
        /// </summary>
        private int fireType = FIRE0;
        private const int FIRE0 = 0;
        private const int FIRE1 = 1;
        private const int FIRE2 = 2;
        private const int FIRE3 = 3;

        /// <summary>
        /// Extra plane step per weapon level, added to planeMove; at level 2 each tap moves the
        /// plane 15 + 5 = 20.
        /// </summary>
        private readonly int[] PLANE_MOVE_PLUS = { 0, 3, 5, 10 };
        private const int TANK_MOVE_UP = -10;
        private const int STAR_NUM = 3;
        private const int TANK_FIRE_NUM = 5;
        private const int TIME_SPEED = 100;
        private const int CROSS_TANK_FIRE = 3;
        /// <summary>
        /// Added to tankMoveY on each hit, so the tank's downward drift grows by 0.01 per tick for
        /// every hit.
        /// </summary>
        private const double TANK_MOVE_PLUS = 0.01;

        private int planeFiresLength, tankFiresLength, starsLength;
        private bool isPlayMusic = false;

        /// <summary>
        /// Distances per call: plane per tap, tank and player shots per 100 ms tick, tank shots and
        /// stars per one-second tick.
        /// </summary>
        private double planeMove = 15, tankMoveX = 5, tankMoveY = 0, planeFireMove = 20, tankFireMove = 10, starMove = 10;

        private long gameScore = 0;

        Random starRand;
        DispatcherTimer timer;
        DispatcherTimer starTimer;
        Thickness mPlane;
        Thickness mTank;
        List<PlaneFire> planeFires;
        List<TankFire> tankFires;
        List<Star> stars;

        public GamePage()
        {
            InitializeComponent();
            init();

        }
        private void init()
        {
            // Copies of the starting margins are kept, so later moves that change only two sides
            // keep the other two as first laid out.
            mPlane = new Thickness(image1.Margin.Left, image1.Margin.Top, image1.Margin.Right, image1.Margin.Bottom);
            mTank = new Thickness(image2.Margin.Left, image2.Margin.Top, image2.Margin.Right, image2.Margin.Bottom);

            planeFires = new List<PlaneFire>();
            tankFires = new List<TankFire>();
            stars = new List<Star>();

            // The seed is a multiple of 3 from 0 to 177, set by the current second; the same
            // generator also decides star drops and tank shots.
            starRand = new Random(STAR_NUM * DateTime.Now.Second);

            timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromMilliseconds(TIME_SPEED);
            timer.Tick += new EventHandler(timer_Tick);
            timer.Start();

            starTimer = new DispatcherTimer();
            starTimer.Interval = TimeSpan.FromSeconds(1);
            starTimer.Tick += new EventHandler(starTimer_Tick);
            starTimer.Start();
        }
        void starTimer_Tick(object sender, EventArgs e)
        {
            // Stars and tank shots move only once a second, by 10, so they fall much more slowly
            // than player shots.
            moveStar(starMove);
            addTankFire();
            moveTankFire(tankFireMove);
        }
        void timer_Tick(object sender, EventArgs e)
        {

            // A player shot is added on every tick with no cap; shots leave the lists only when
            // they hit or pass the top.
            addPlaneFire();

            // The plain tick moves the tank down by tankMoveY; a hit in movePlaneFire then pushes
            // it back up by ten times that drift.
            moveTank(tankMoveX, tankMoveY);
            movePlaneFire(planeFireMove);
        }


        private void addStar(double left, double top, double right, double bottom)
        {
            starsLength = stars.Count;
            // About one hit in 26 drops a star, and only while fewer than STAR_NUM stars are on
            // screen. Its start position comes from image2's margins; the four parameters are not
            // read.
            if (starsLength < STAR_NUM && starRand.Next() % 26 == 0)
            {
                // The random type 0 to 3 becomes the fire type when the plane collects this star.
                stars.Add(new Star(starRand.Next(4), image2.Margin.Left, image2.Margin.Top + 0.5 * image2.Height, image2.Margin.Right + 0.5 * image2.Width, image2.Margin.Bottom));
                grid_star.Children.Add(stars[starsLength].getImage());
                starsLength = stars.Count;
            }

        }
        private void moveStar(double move)
        {
            foreach (Star t in stars)
            {
                if (t != null)
                {
                    t.down(move);
                }
            }
            starsLength = stars.Count;
            for (int i = 0; i < starsLength; i++)
            {
                try
                {
                    if (stars[i] != null)
                    {
                        if (stars[i].isCover(image1.Margin.Left, image1.Margin.Right, image1.Margin.Bottom, image1.Width, image1.Height))
                        {
                            // grid_star children index matches stars index, because both are
                            // appended and removed in step.
                            grid_star.Children.RemoveAt(i);
                            this.fireType = stars[i].getType();
                            stars.RemoveAt(i);
                            // Stepping i back makes the element that slid into slot i be checked
                            // next.
                            starsLength--; i--;
                        }
                        else if (stars[i].isOut())
                        {

                            grid_star.Children.RemoveAt(i);
                            stars.RemoveAt(i);
                            starsLength--; i--;
                        }
                    }
                }
                catch (Exception e)
                {
                    System.Diagnostics.Debug.WriteLine(e.ToString());
                }
            }
        }
        private void moveTank(double moveX, double moveY)
        {
            // The tank is pushed up by hits; once its bottom margin reaches zero it has reached
            // the bottom edge of its space and the game ends, once, as Exit disables the page.
            if (image2.Margin.Bottom <= 0 && IsEnabled)
            {
                // Score, drift and fire type are reset before Exit, so OnNavigatedFrom saves a
                // fresh state for the next game.
                MessageBox.Show("您的得分为：" + gameScore, "GAME OVER", MessageBoxButton.OK);
                gameScore = 0;
                tankMoveY = 0;
                fireType = FIRE0;
                Exit();
            }

            // Bounce: if the tank has crossed an edge, this step is set to bring it exactly back
            // to that edge and the direction flips. Example: Left = -3 gives moveX = 3, so Left
            // becomes 0 and Right shrinks by 3.
            if (image2.Margin.Left < 0)
            {
                moveX = -image2.Margin.Left;
                tankMoveX *= -1;
            }
            else if (image2.Margin.Right < 0)
            {
                moveX = image2.Margin.Right;
                tankMoveX *= -1;
            }
            // At the top edge an upward move is dropped whole, so the sideways step for that call
            // is skipped as well.
            if (image2.Margin.Top <= 0 && moveY < 0)
            {
            }
            else
            {
                mTank.Left = image2.Margin.Left + moveX;
                mTank.Right = image2.Margin.Right - moveX;
                mTank.Top = image2.Margin.Top + moveY;
                mTank.Bottom = image2.Margin.Bottom - moveY;
                // Clamps an overshoot past the top to Top 0 and moves Bottom by the same amount,
                // so the tank keeps its height.
                if (mTank.Top < 0) { mTank.Bottom += mTank.Top; mTank.Top = 0; }

                image2.Margin = mTank;
            }

        }

        private void addTankFire()
        {
            tankFiresLength = tankFires.Count;
            // About one call in 22 fires, once a second, and at most TANK_FIRE_NUM tank shots
            // exist at once.
            if (tankFiresLength < TANK_FIRE_NUM && starRand.Next() % 22 == 0)
            {
                tankFires.Add(new TankFire(image2.Margin.Left + image2.Width / 6, image2.Margin.Top + image2.Height / 3, image2.Margin.Right + 1.0 / 6 * image2.Width, image2.Margin.Bottom));
                tankFiresLength = tankFires.Count;
                grid_tankfire.Children.Add(tankFires[tankFiresLength - 1].getImage());
            }

        }
        private void moveTankFire(double move)
        {
            tankFiresLength = tankFires.Count;
            foreach (TankFire k in tankFires)
            {
                if (k != null)
                {
                    k.down(move);
                }
            }
            for (int i = 0; i < tankFiresLength; i++)
            {
                try
                {
                    // A hit on the plane ends the game; the return stops the loop, as the lists
                    // are being reset and the page is leaving.
                    if (fireType != FIRE3 && tankFires[i].isShot(image1))//第四种坦克打你没损失
                    {
                        grid_tankfire.Children.RemoveAt(i);
                        tankFires.RemoveAt(i);
                        tankFiresLength--;
                        i--;
                        MessageBox.Show("您的得分：" + gameScore, "GAME OVER", MessageBoxButton.OK);
                        gameScore = 0;
                        tankMoveY = 0;
                        fireType = FIRE0;
                        Exit();
                        return;
                    }
                    else if (tankFires[i].isOut())
                    {
                        grid_tankfire.Children.RemoveAt(i);
                        tankFires.RemoveAt(i);
                        tankFiresLength--;
                        i--;
                    }
                }
                catch (Exception e)
                {
                    System.Diagnostics.Debug.WriteLine(e.ToString());
                }
            }
        }

        private void addPlaneFire()
        {

            // The shot starts two fifths of the way across the plane, and its bottom margin is
            // raised by four fifths of the plane's height.
            planeFires.Add(new PlaneFire(this.fireType, image1.Margin.Left + image1.Width * 2.0 / 5, image1.Margin.Top, image1.Margin.Right + 2.0 / 5 * image1.Width, image1.Margin.Bottom + 1.0 / 5 * image1.Height * 4));

            planeFiresLength = planeFires.Count;

            ContentPanel.Children.Add(planeFires[planeFiresLength - 1].getImage());

        }
        private void movePlaneFire(double move)
        {
            planeFiresLength = planeFires.Count;
            foreach (PlaneFire e in planeFires)
            {
                if (e != null)
                {
                    e.up(move);
                }
            }
            for (int i = 0; i < planeFiresLength; i++)
            {
                try
                {
                    if (planeFires[i] != null)
                    {

                        // A hit adds the shot's score (1, 3, 5 or 10 by type), raises the tank's
                        // drift, pushes the tank up and may drop a star.
                        if (planeFires[i].isShot(image2))
                        {
                            gameScore += planeFires[i].getScoreValue();
                            tankMoveY += TANK_MOVE_PLUS;
                            tbl_score.Text = gameScore.ToString();
                            // The offset 2 assumes ContentPanel holds two other children ahead of
                            // all player shots, which are appended in list order.
                            ContentPanel.Children.RemoveAt(2 + i);
                            planeFires.RemoveAt(i);
                            planeFiresLength--;
                            i--;
                            // Example: after five hits tankMoveY is 0.05, so this call lifts the
                            // tank by 10 × 0.05 = 0.5, while each tick drops it by 0.05.
                            moveTank(tankMoveX, TANK_MOVE_UP * tankMoveY);
                            addStar(image2.Margin.Left, image2.Margin.Top, image2.Margin.Right, image2.Margin.Bottom);
                        }
                        else if (planeFires[i].isOut())
                        {
                            ContentPanel.Children.RemoveAt(2 + i);
                            planeFires.RemoveAt(i);
                            planeFiresLength--;
                            i--;
                        }
                    }
                }
                catch (Exception e)
                {
                    System.Diagnostics.Debug.WriteLine(e.ToString());
                }
            }
        }

        private void image3_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Moves left by the full step if there is room; otherwise the plane snaps to the left
            // edge, with Right set from the panel width.
            if (image1.Margin.Left >= planeMove + PLANE_MOVE_PLUS[fireType])
            {
                mPlane.Left = image1.Margin.Left - (planeMove + PLANE_MOVE_PLUS[fireType]);
                mPlane.Right = image1.Margin.Right + (planeMove + PLANE_MOVE_PLUS[fireType]);
            }
            else
            {
                mPlane.Left = 0;
                mPlane.Right = ContentPanel.ActualWidth - image1.Width;
            }

            image1.Margin = mPlane;
        }

        private void image4_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Refreshes layout first so ActualWidth is current when the plane is snapped to the
            // right edge.
            ContentPanel.UpdateLayout();
            if (image1.Margin.Right >= planeMove + PLANE_MOVE_PLUS[fireType])
            {
                mPlane.Right = image1.Margin.Right - (planeMove + PLANE_MOVE_PLUS[fireType]);
                mPlane.Left = image1.Margin.Left + (planeMove + PLANE_MOVE_PLUS[fireType]);
            }
            else
            {
                mPlane.Right = 0;
                mPlane.Left = ContentPanel.ActualWidth - image1.Width;
            }
            image1.Margin = mPlane;
        }

        private void media_bg_MediaEnded(object sender, RoutedEventArgs e)
        {
            // Loops the music by restarting it when it ends, but only when music is on and the
            // media is not still opening.
            if (isPlayMusic && media_bg.CurrentState != System.Windows.Media.MediaElementState.Opening)
            {
                media_bg.Stop();
                media_bg.Play();
            }
        }

        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            App myapp = App.Current as App;
            // The page starts with music off, so it turns on only when the stored App flag is set.
            if (myapp.isPlayMusic)
            {
                isPlayMusic = true;
                this.media_bg.Play();
            }
            this.gameScore = myapp.gameScore;
            tankMoveY = myapp.tankMoveY;
            fireType = myapp.fireType;
            this.tbl_score.Text = gameScore.ToString();
        }
        protected override void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);
            App myapp = App.Current as App;
            myapp.gameScore = this.gameScore;
            myapp.tankMoveY = this.tankMoveY;
            myapp.fireType = this.fireType;
            // Saved as four comma-separated values, e.g. "True,12,0.03,2", the order App parses;
            // the invariant culture keeps the decimal point parseable.
            myapp.SaveData(
                this.isPlayMusic.ToString() + ','
                + this.gameScore.ToString() + ','
                + this.tankMoveY.ToString(CultureInfo.InvariantCulture) + ','
                + this.fireType.ToString()
            );
        }

        private void PhoneApplicationPage_BackKeyPress(object sender, System.ComponentModel.CancelEventArgs e)
        {
            base.OnBackKeyPress(e);
            // Resets the game state and stops both timers, so the values written back when the
            // page is left are the reset ones.
            gameScore = 0;
            tankMoveY = 0;
            fireType = FIRE0;
            timer.Stop();
            starTimer.Stop();
        }

        private void Exit()
        {
            timer.Stop();
            starTimer.Stop();
            NavigationService.GoBack();
            // Disabling the page makes moveTank's IsEnabled check false, so the game-over dialog
            // is not shown again by a later tick.
            IsHitTestVisible = IsEnabled = false;
        }
    }
}
