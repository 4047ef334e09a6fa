/*
 * Slides this control into or out of view on a Canvas by animating Canvas.Top between 0 (shown)
 * and the given canvas height (hidden). InitLocation places it at either end instantly, and
 * StartAnimation moves it there over 400 ms.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;

namespace PRIVIRIO.Controls
{
    public class HomePageFooterItem : System.Windows.Controls.UserControl
    {
        public void InitLocation(bool show, double canvasHeight)
        {
            if (show)
                Canvas.SetTop(this, 0);
            else
                Canvas.SetTop(this, canvasHeight);
        }
        public void StartAnimation(bool moveUpShow, double canvasHeight)
        {
            Storyboard storyBoard;
            storyBoard = new Storyboard();
            DoubleAnimation animation;
            animation = new DoubleAnimation();
            animation.SetValue(Storyboard.TargetProperty, this);
            Storyboard.SetTargetProperty(animation, new PropertyPath(Canvas.TopProperty));
            // Starting from the current top lets a move that is reversed midway continue from
            // wherever the control is.
            animation.From = Canvas.GetTop(this);
            animation.To = moveUpShow ? 0 : canvasHeight;

            animation.Duration = TimeSpan.FromMilliseconds(400);
            storyBoard.Children.Add(animation);
            // Only hiding changes Visibility; showing leaves Visibility as it is.
            storyBoard.Completed += (sd, e) =>
            {
                if (!moveUpShow)
                    Visibility = Visibility.Collapsed;
            };
            storyBoard.Begin();
        }
    }
}
