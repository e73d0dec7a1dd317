/*
 * Wraps an Image that is positioned only through its Margin. The constructor sets the margin and
 * picks a bitmap by type. down slides the image, while isOut and isCover test the margin against
 * the screen edge and against a plane rectangle.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging; 

namespace MyApp8
{
    public class Star
    {
        //image star 
        private Image img;//the star img
        /// <summary>
        /// Working copy of the margin: down refreshes Top and Bottom from img.Margin, but Left and
        /// Right come from this copy.
        /// </summary>
        private Thickness mg; //Margin
        private int type;//the type of star img
        // constructor
        //type selects the star image (0 to 3)
        public Star(int type, double left, double top, double right, double bottom)
        {    
            img = new Image();
            mg = new Thickness(left, top, right, bottom);
            img.Margin = mg;
            // Uses the parameter because the field is not set yet; a type outside 0 to 3 leaves
            // the image with no source.
            loadImage(type);
            this.type = type;
        }
        //getter get star img
        public Image getImage()
        {
            return img;
        }
        //getter get star type
        public int getType(){
            return type;
        }
        //load resource img
        private void loadImage(int type)
        {
            if (img == null)
                return;
            switch (type)
            {
                case 0:
                    img.Source = new BitmapImage(new
                                Uri("/MyApp8;component/Images/star.png",
                                        UriKind.Relative));
                    break;
                case 1:
                    img.Source = new BitmapImage(new
                                Uri("/MyApp8;component/Images/star1.png",
                                        UriKind.Relative));
                    break;
                case 2:
                    img.Source = new BitmapImage(new
                                Uri("/MyApp8;component/Images/star2.png",
                                        UriKind.Relative));
                    break;
                case 3:
                    img.Source = new BitmapImage(new
                                Uri("/MyApp8;component/Images/star3.png",
                                        UriKind.Relative));
                    break;
            }
        }
        //move the star down
         public void down(double move)
         {
             if (img == null)
                 return;
             // Both edges shift by move, so the height is kept, e.g. Top 0, Bottom 700, move 10
             // gives 10 and 690.
             mg.Top = img.Margin.Top+move;
             mg.Bottom = img.Margin.Bottom - move;
             img.Margin = mg;
         }
         //detect star is out of the screen
         public bool isOut()
         {
             // A negative bottom margin means the image has moved past the container's lower edge.
             if (img.Margin.Bottom < 0)
             {
                 return true;
             }
             return false;
         }
         //detect star is cover the plane
        public bool isCover(double left, double right,double bottom,double width,double height)
        {
            // Passes if either the left margin lies within left to left+width or the right margin
            // within right to right+width; vertically there is only an upper bound.
            if ((img.Margin.Left >= left && img.Margin.Left <= left + width || 
                img.Margin.Right >= right && img.Margin.Right <= right + width) &&
                (img.Margin.Bottom <= bottom+height)
                )
            {
                return true;
            }
            return false;
        }
    }
}
