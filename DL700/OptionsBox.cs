/*
 * Defines a templated items container that carries a title and an icon alongside its items, drawn
 * by the theme style keyed to its own type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

namespace LORRIRIA
{
    public class OptionsBox : ItemsControl
    {
        #region Dependency Properties

        /// <summary>
        /// Title is typed object, so it can hold plain text or any content element; it defaults to
        /// null.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(object),
                                                                        typeof(OptionsBox), new PropertyMetadata(null));
        public object Title
        {
            get { return this.GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public static readonly DependencyProperty IconSourceProperty = DependencyProperty.Register("IconSource", typeof(ImageSource),
                                                                        typeof(OptionsBox), new PropertyMetadata(null));

        public ImageSource IconSource
        {
            get { return (ImageSource)GetValue(IconSourceProperty); }
            set { SetValue(IconSourceProperty, value); }
        }

        #endregion Dependency Properties

        #region Constructors

        /// <summary>
        /// Overriding the default style key makes WPF look up the theme style for OptionsBox
        /// instead of the ItemsControl one; without a matching style the control has no template.
        /// </summary>
        static OptionsBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(OptionsBox), new FrameworkPropertyMetadata(typeof(OptionsBox)));
        }

        #endregion Constructors
    }
}
