/*
 * One downward tank shot, with the same margin scheme and hit test as a player shot: down moves
 * it, isOut ends it below the edge, and isShot checks the plane.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace MyApp8
{
    public class TankFire
    {
        Image img;
        Thickness mg;

        public TankFire(double left, double top, double right, double bottom)
        {
            img = new Image();
            mg = new Thickness(left, top, right, bottom);
            img.Margin = mg;

            img.Source = new BitmapImage(new Uri("/MyApp8;component/Images/fire4.png", UriKind.Relative));
        }
        public Image getImage()
        {
            return img;
        }
        public void down(double move)
        {
            if (img == null) return;
            // Starts from the image's current margin, so the stored copy stays in step with it.
            mg.Top = img.Margin.Top + move;
            mg.Bottom = img.Margin.Bottom - move;
            img.Margin = mg;
        }
        public bool isOut()
        {
            // Out once the bottom margin goes negative, meaning it has passed the lower edge.
            if(img.Margin.Bottom < 0) return true;
            return false;
        }
        public bool isShot(Image image)
        {
            if (img.Margin.Right < image.Margin.Right + image.Width && img.Margin.Left < image.Margin.Left + image.Width && img.Margin.Top < image.Margin.Top + image.Height && img.Margin.Bottom < image.Margin.Bottom + image.Height)
                return true;
            return false;
        }
    }
}
