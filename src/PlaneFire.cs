/*
 * One upward player shot: an Image placed only by its margin, with a picture and score value
 * chosen by its type. The game page moves it with up, removes it when isOut is true, and adds its
 * score when isShot reports a hit on the tank image.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace MyApp8
{
    public class PlaneFire
    {
        Image img;
        Thickness mg;
        int scoreValue;
        public PlaneFire(int type, double left, double top, double right, double bottom)
        {
            img = new Image();
            mg = new Thickness(left, top, right, bottom);
            img.Margin = mg;
            loadImage(type);
        }
        /// <summary>
        /// Types 0 to 3 score 1, 3, 5 and 10; any other type leaves the image empty and the score
        /// at 0.
        /// </summary>
        private void loadImage(int type)
        {
            if (img == null) return;
            switch (type)
            {
                case 0:
                    this.scoreValue = 1;
                    img.Source = new BitmapImage(new Uri("/MyApp8;component/Images/fire.png", UriKind.Relative)); break;
                case 1:
                    this.scoreValue = 3;
                    img.Source = new BitmapImage(new Uri("/MyApp8;component/Images/fire1.png", UriKind.Relative)); break;
                case 2:
                    this.scoreValue = 5;
                    img.Source = new BitmapImage(new Uri("/MyApp8;component/Images/fire2.png", UriKind.Relative)); break;
                case 3:
                    this.scoreValue = 10;
                    img.Source = new BitmapImage(new Uri("/MyApp8;component/Images/fire3.png", UriKind.Relative)); break;
            }
        }
        public Image getImage()
        {
            return img;
        }
        public int getScoreValue() { return this.scoreValue; }
        /// <summary>
        /// Lowering Top and raising Bottom by the same amount shifts the shot up without changing
        /// its size.
        /// </summary>
        public void up(double move)
        {
            mg.Top -= move;
            mg.Bottom += move;
            img.Margin = mg;
        }
        public bool isOut()
        {
            // A shot counts as gone once its top margin is within 2 of the edge.
            if(this.img.Margin.Top <= 2) return true;
            return false;
        }
        public bool isShot(Image image)
        {
            // A hit needs each of the shot's four margins to be less than the target's matching
            // margin plus the target's width or height.
            if (img.Margin.Right < image.Margin.Right + image.Width && img.Margin.Left < image.Margin.Left + image.Width && img.Margin.Top < image.Margin.Top + image.Height && img.Margin.Bottom < image.Margin.Bottom + image.Height)
                return true;
            return false;
        }
    }
}
