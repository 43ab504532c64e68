/*
 * Visual shown inside a drag adorner, exposing a caption string and an image URI as dependency
 * properties; DragAdorner fills the caption and sets the source of its imgImage element directly.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA.Helper_Classes
{
    public partial class DragContentPresenter : UserControl
    {
        public DragContentPresenter()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty CaptionProperty =
        DependencyProperty.Register("Caption", typeof(string), typeof(UserControl), null);

        /// <summary>
        /// The field name differs, but the registered name ImageURI matches the CLR wrapper below.
        /// </summary>
        public static readonly DependencyProperty ImageProperty =
        DependencyProperty.Register("ImageURI", typeof(Uri), typeof(UserControl), null);

        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        public Uri ImageURI
        {
            get { return (Uri)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }
    }
}
