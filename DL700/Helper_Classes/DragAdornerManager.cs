/*
 * Shows one shared drag preview adorner over ViewLayer while something is dragged. Callers feed
 * Update with the pointer position, the dragged source and a caption format string. Source and
 * PreviewText each rebuild the adorner when they change, and it is created only once both are set.
 * DestroyAdorner defers teardown to the dispatcher, so an Update that arrives in between keeps the
 * adorner alive.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;

namespace LORRIRIA.Helper_Classes
{
    public static class DragAdornerManager
    {
        private static DragAdorner _adorner;
        private static UIElement _viewLayer;
        private static Point oldPoint;

        public static UIElement ViewLayer
        {
            get { return _viewLayer; }
            set { _viewLayer = value; }
        }

        private static bool _isDragging;
        public static void UpdatePosition(Point pos)
        {
            if (_adorner != null)
            {
                _adorner.UpdatePosition(pos.X, pos.Y);
                // Remembers the last applied position so Update can skip moves to the same point.
                oldPoint = pos;
            }
        }
        public static void Update(Point position, object source, IAcceptDragPreviews target)
        {
            Update(position, source, target.PreviewText);
        }

        public static void Update(Point position, object source, string target)
        {
            _isDragging = true;
            if (position != oldPoint)
            {
                UpdatePosition(position);
            }


            // Multi-item drags arrive as an array; only the first item drives the preview.
            if (source is object[] && source != null)
            {
                source = ((object[])source)[0];
            }
            if (source is IDragPreviewImage && source != _source)
            {
                Source = source as IDragPreviewImage;
            }
            if (target != PreviewText)
            {
                PreviewText = target;
            }
        }

        public static bool IsVisible { get { return _adorner != null; } }

        static IDragPreviewImage _source;
        static string _target;

        static void UpdateAdorner()
        {
            if (_adorner == null)
            {
                if (Source != null && PreviewText != null)
                {

                    // PreviewText is a format string filled with the source's name, so "Move {0}"
                    // with the name "Log 1" gives "Move Log 1". The adorner starts at the current
                    // mouse position relative to ViewLayer, which must already be set.
                    _adorner = new DragAdorner(Source.PreviewImage, String.Format(PreviewText, Source.PreviewName), ViewLayer,
                        AdornerLayer.GetAdornerLayer(ViewLayer), Mouse.GetPosition(ViewLayer));
                }
            }
            else
            {
                _adorner.Content.Caption = String.Format(PreviewText, Source.PreviewName);
            }
        }

        public static void DestroyAdorner()
        {
            _isDragging = false;
            // Teardown runs later on the UI thread, and only if no Update has set _isDragging
            // again in the meantime, so a drag passing between targets keeps its adorner.
            ViewLayer.Dispatcher.BeginInvoke(new Action(() => { if (!_isDragging) { RealTreeViewItem_DragLeave(); }; }));
        }

        private static void RealTreeViewItem_DragLeave()
        {
            if (_adorner != null)
            {
                _adorner.Destroy();
            }
            // The fields are cleared directly rather than through the setters, so no adorner is
            // rebuilt during teardown.
            _adorner = null;
            _source = null;
            _target = null;
        }

        public static IDragPreviewImage Source
        {
            get { return _source; }
            set
            {
                if (_source != value)
                {
                    _source = value;
                    UpdateAdorner();
                }
            }
        }

        public static string PreviewText
        {
            get { return _target; }
            set
            {
                if (_target != value)
                {
                    _target = value;
                    UpdateAdorner();
                }
            }
        }
    }
}
