/*
 * Extends Entry with three bindable border settings, defaulting to gray, 1 and 0. Each CLR
 * property only reads and writes its BindableProperty, so XAML, styles and bindings all go through
 * the same store.
 */
using Xamarin.Forms;

namespace BRINOLIA.Controls
{
    /// <summary>
    /// An Entry with a border of its own colour, thickness and corner radius.
    /// </summary>
    public class StandardEntry : Entry
    {
        /// <summary>
        /// Each property is registered under its CLR name through nameof, and XAML and bindings
        /// look it up by that name, so renaming only one side breaks the link.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(StandardEntry), Color.Gray);

        public static readonly BindableProperty BorderThicknessProperty =
            BindableProperty.Create(nameof(BorderThickness), typeof(int), typeof(StandardEntry), 1);

        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(double), typeof(StandardEntry), 0d);

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public int BorderThickness
        {
            get => (int)GetValue(BorderThicknessProperty);
            set => SetValue(BorderThicknessProperty, value);
        }

        public double CornerRadius
        {
            get => (double)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }
    }
}
