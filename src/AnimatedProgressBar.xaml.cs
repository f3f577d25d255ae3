using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System;

namespace Install
{
    /// <summary>
    /// Interaction logic for AnimatedProgressBar.xaml
    /// </summary>
    public partial class AnimatedProgressBar
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(
            "Value",
            typeof(double),
            typeof(AnimatedProgressBar),
            new PropertyMetadata((double)0, ValueChanged));

        public static readonly DependencyProperty IsIndeterminateProperty =
            DependencyProperty.Register("IsIndeterminate", typeof(bool), typeof(AnimatedProgressBar), new PropertyMetadata(false, IsIndeterminatePropertyChanged));


        public AnimatedProgressBar()
        {
            this.InitializeComponent();
        }

        public double Value
        {
            get
            {
                return (double)this.GetValue(ValueProperty);
            }

            set
            {
                this.SetValue(ValueProperty, value);
            }
        }

        public static void ValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            AnimatedProgressBar sp = (AnimatedProgressBar)sender;
            sp.ValueChanged();
        }

        private void ValueChanged()
        {
            double elapsedTime = 0.0;

            DoubleAnimation animation = new DoubleAnimation();
            animation.To = this.Value;
            animation.Duration = new Duration(TimeSpan.FromSeconds(elapsedTime));

            Storyboard.SetTarget(animation, this.progressBar);
            Storyboard.SetTargetProperty(animation, new PropertyPath(RangeBase.ValueProperty));

            Storyboard storyBoard = new Storyboard();
            storyBoard.Children.Add(animation);
            storyBoard.Begin();
        }

        public bool IsIndeterminate
        {
            get { return (bool)this.GetValue(IsIndeterminateProperty); }
            set { this.SetValue(IsIndeterminateProperty, value); }
        }

        public static void IsIndeterminatePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            AnimatedProgressBar sp = (AnimatedProgressBar)sender;
            sp.progressBar.IsIndeterminate = (bool)args.NewValue;
        }
    }
}
