/*
 * Defines a content control carrying a string header, drawn by the theme style keyed to its own
 * type.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace LORRIRIA
{
    public class OptionsBoxItem : ContentControl
    {
        #region Dependency Properties

        /// <summary>
        /// AffectsRender makes a header change trigger a re-render.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register("Header", typeof(string),
                                                                         typeof(OptionsBoxItem), new FrameworkPropertyMetadata(String.Empty, FrameworkPropertyMetadataOptions.AffectsRender));

        public string Header
        {
            // The stored value is turned back into a string by ToString; because the default is an
            // empty string, an unset header reads as empty.
            get { return this.GetValue(HeaderProperty).ToString(); }
            set { SetValue(HeaderProperty, value); }
        }

        #endregion Dependency Properties

        #region Constructors

        static OptionsBoxItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(OptionsBoxItem), new FrameworkPropertyMetadata(typeof(OptionsBoxItem)));            
        }

        #endregion Constructors
    }
}
