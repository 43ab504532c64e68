using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace LORRIRIA.Helper_Classes
{
    /// <summary>
    /// Provides various helper methods for dragging adorners around the screen
    /// </summary>
    public class DragAdorner : Adorner
    {
        public DragContentPresenter Content { get; set; }
        AdornerLayer _adornerLayer;
        double _leftOffset;
        double _topOffset;

        /// <summary>
        /// Initializes a new instance of the <see cref="DragAdorner"/> class.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="caption">The caption to display.</param>
        /// <param name="adornedElement">The adorned element.</param>
        /// <param name="adornerLayer">The adorner layer.</param>
        /// <param name="initialPosition">The initial position.</param>
        public DragAdorner(ImageSource data, string caption, UIElement adornedElement, AdornerLayer adornerLayer, Point initialPosition)
            : base(adornedElement)
        {
            // The layer is kept so UpdatePosition and Destroy can reach it. It must be non-null,
            // because this constructor adds the adorner to it.
            _adornerLayer = adornerLayer;
            _leftOffset = initialPosition.X;
            _topOffset = initialPosition.Y;
            Content = new DragContentPresenter
            {
                Caption = caption
            };

            Content.imgImage.Source = data;
            // Stays hidden until the first UpdatePosition call.
            Content.Visibility = Visibility.Hidden;
            _adornerLayer.Add(this);
        }

        public string Caption
        {
            get { return Content.Caption; }
            set { Content.Caption = value; }
        }

        protected override Size MeasureOverride(Size constraint)
        {
            Content.Measure(constraint);
            return Content.DesiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // Centres the image horizontally on the offset and puts its bottom edge at the offset.
            // For example, a 40x30 image at (100,200) is placed with its top-left corner at
            // (80,170).
            Content.Arrange(new Rect(new Point(_leftOffset - (Content.imgImage.ActualWidth * .5), _topOffset -
            Content.imgImage.ActualHeight), finalSize));

            return finalSize;
        }

        /// <summary>
        /// There is exactly one child, so the index is ignored; this matches VisualChildrenCount.
        /// </summary>
        protected override Visual GetVisualChild(int index)
        {
            return Content;
        }

        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        /// <summary>
        /// Updates the position.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="top">The top.</param>
        public void UpdatePosition(double left, double top)
        {
            Content.Visibility = Visibility.Visible;
            _leftOffset = left;
            _topOffset = top;
            if (_adornerLayer != null)
            {
                // Re-arranges the layer so ArrangeOverride picks up the new offsets.
                _adornerLayer.Update(AdornedElement);
            }
        }

        public void Destroy()
        {
            // Removes the adorner using the layer it was added to in the constructor.
            _adornerLayer.Remove(this);
        }
    }
}
