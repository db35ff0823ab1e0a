using System;
using System.Windows;
using System.Windows.Controls;

namespace EasyDriveCustomControlLibrary
{
    /// <summary>
    /// This class defines behavior of a two ball slider where we allow two points to move along the slider
    /// </summary>
    public partial class TwoBallSlider : UserControl
    {
        /// <summary>
        /// The defaults of 25 and 50 already respect the 0.1 gap, so coercion leaves them
        /// unchanged. A change of either value coerces the other again from its requested value,
        /// so bound values arriving in either order end up as requested.
        /// </summary>
        public static readonly DependencyProperty LowerValueProperty =
            DependencyProperty.Register("LowerValue", typeof (double), typeof (TwoBallSlider),
                new UIPropertyMetadata(25.0, (target, e) => ((TwoBallSlider) target).CoerceValue(UpperValueProperty), LowerValueEnforceMaximum));


        public static readonly DependencyProperty UpperValueProperty =
            DependencyProperty.Register("UpperValue", typeof (double), typeof (TwoBallSlider),
                new UIPropertyMetadata(50.0, (target, e) => ((TwoBallSlider) target).CoerceValue(LowerValueProperty), UpperValueEnforceMinimum));

        public static readonly DependencyProperty UpperUseAlternateColorProperty =
            DependencyProperty.Register("UpperUseAlternateColor", typeof (bool), typeof (TwoBallSlider));

        public static readonly DependencyProperty LowerUseAlternateColorProperty =
            DependencyProperty.Register("LowerUseAlternateColor", typeof (bool), typeof (TwoBallSlider));

        public TwoBallSlider()
        {
            InitializeComponent();
        }

        private static object LowerValueEnforceMaximum(DependencyObject target, object valueObject)
        {
            var slider = (TwoBallSlider) target;
            double value = (double) valueObject;

            // Keeps the lower thumb at least 0.1 below UpperValue and never under 0. With
            // UpperValue 50, a request of 60 becomes 49.9 and -5 becomes 0.
            var minimum = Math.Min(value, slider.UpperValue - 0.1);
            return minimum < 0 ?
                0 :
                minimum;
        }

        private static object UpperValueEnforceMinimum(DependencyObject target, object valueObject)
        {
            var slider = (TwoBallSlider) target;
            double value = (double) valueObject;

            // Keeps the upper thumb at least 0.1 above LowerValue and at most 100, matching the
            // inner sliders' Maximum. With LowerValue 25, a request of 10 becomes 25.1.
            var max = Math.Max(value, slider.LowerValue + 0.1);
            return max > 100 ? 100 : max;
        }

        public bool LowerUseAlternateColor
        {
            get { return (bool) GetValue(LowerUseAlternateColorProperty); }
            set { SetValue(LowerUseAlternateColorProperty, value); }
        }

        public bool UpperUseAlternateColor
        {
            get { return (bool) GetValue(UpperUseAlternateColorProperty); }
            set { SetValue(UpperUseAlternateColorProperty, value); }
        }

        public double LowerValue
        {
            get { return (double) GetValue(LowerValueProperty); }
            set { SetValue(LowerValueProperty, value); }
        }

        public double UpperValue
        {
            get { return (double) GetValue(UpperValueProperty); }
            set { SetValue(UpperValueProperty, value); }
        }
    }
}
