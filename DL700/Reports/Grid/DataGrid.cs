/*
 * Small WPF pieces for the report data grid. ThresholdLine holds a value, a brush and a thickness,
 * and raises change notifications for binding. ControlAdorner hosts one control as its visual
 * child over an adorned element, and KeyedControlAdorner adds a DBox key to it. CornerAdorner
 * marks the four corners of its element. CellsPresenter makes the grid generate MTDataGridCell
 * containers.
 */
using System;
using System.Windows.Controls;
using VelleNix.Units;
using static VelleNix.Device;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Documents;
using LORRIRIA.Reports.DSViewStates;
using System.Windows.Media;
using LORRIRIA.Properties;
using Microsoft.VisualBasic;
using System.Data.SQLite;
using Microsoft.Win32;
using LORRIRIA.Database;
using MTCommon;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports.Alarms;

namespace LORRIRIA.Reports.Grid
{
    sealed class ThresholdLine : NotifyPropertyChangedBase
    {
        private double _value;
        private Brush _brush;
        private double _thickness;

        public double Value
        {
            get
            {
                return _value;
            }
            set
            {
                // Assigning an equal value raises no notification. NaN never equals itself, so
                // assigning NaN always notifies.
                if (value == _value)
                    return;
                _value = value;
                // Each real change is also written to the console before listeners are told.
                Console.WriteLine("Value: " + Value);
                OnPropertyChanged(nameof(Value));
            }
        }

        public Brush Brush
        {
            get
            {
                return _brush;
            }
            set
            {
                if (value == _brush)
                    return;
                _brush = value;
                OnPropertyChanged(nameof(Brush));
            }
        }

        public double Thickness
        {
            get
            {
                return _thickness;
            }
            set
            {
                if (value == _thickness)
                    return;
                _thickness = value;
                OnPropertyChanged(nameof(Thickness));
            }
        }
    }

    class ControlAdorner : Adorner
    {
        private Control _child;

        public ControlAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
        }

        protected override int VisualChildrenCount
        {
            get
            {
                return 1;
            }
        }

        protected override Visual GetVisualChild(int index)
        {
            if (index != 0)
                throw new ArgumentOutOfRangeException();
            return _child;
        }

        public Control Child
        {
            get
            {
                return _child;
            }
            set
            {
                // The old control is detached before the new one is attached, so the adorner owns
                // at most one visual child. Assigning null only detaches.
                if (_child != null)
                    RemoveVisualChild(_child);
                _child = value;
                if (_child != null)
                    AddVisualChild(_child);
            }
        }

        protected override Size MeasureOverride(Size constraint)
        {
            // Child must be set before layout runs, because measuring and arranging use it
            // directly. The adorner asks for exactly the child's desired size.
            _child.Measure(constraint);
            return _child.DesiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // The child is placed 20 units below the adorned element's top-left corner and given
            // the full final size. The adorner then reports the child's actual size.
            _child.Arrange(new Rect(new Point(0, 20), finalSize));
            return new Size(_child.ActualWidth, _child.ActualHeight);
        }
    }

    sealed class CornerAdorner : Adorner
    {
        public CornerAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // Each marker is a filled 5 by 5 square kept inside the element. For a 100 by 40
            // element the squares start at (0,0), (0,35), (95,0) and (95,35).
            drawingContext.DrawRectangle(Brushes.Red, null, new Rect(0, 0, 5, 5));
            drawingContext.DrawRectangle(Brushes.Red, null, new Rect(0, ActualHeight - 5, 5, 5));
            drawingContext.DrawRectangle(Brushes.Red, null, new Rect(ActualWidth - 5, 0, 5, 5));
            drawingContext.DrawRectangle(Brushes.Red, null, new Rect(ActualWidth - 5, ActualHeight - 5, 5, 5));
        }
    }

    sealed class KeyedControlAdorner : ControlAdorner
    {
        public KeyedControlAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
        }

        /// <summary>
        /// A DBox carried alongside the hosted control; this class only stores it.
        /// </summary>
        public DBox Key { get; set; }
    }

    sealed class CellsPresenter : DataGridCellsPresenter
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            // Each generated cell container is an MTDataGridCell in place of the default cell
            // type.
            return new MTDataGridCell();
        }
    }

}
