/*
 * Adapts a GraphAnnotation model to the AnnotationViewModel base so it can be shown, dragged,
 * edited and deleted on an MTGraph. Text and position are read from and written to the wrapped
 * model, so edits persist there, while IsSticky lives only in this view model. A drag arrives as a
 * screen-space offset through AnnotationLocation. That offset is turned into a new data-space
 * Position using the chart's viewport transform. Deleting removes the model from the graph's
 * Annotations list.
 */
using LORRIRIA.Reports.Graph;
using Microsoft.Research.DynamicDataDisplay;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace LORRIRIA.Reports
{
    public class GraphAnnotationViewModel : AnnotationViewModel
    {
        #region Fields

        private MTGraph _graph;
        private GraphAnnotation _annotation;
        private bool _isSticky = true;

        #endregion

        #region Construct

        public GraphAnnotationViewModel(MTGraph graph, GraphAnnotation annotation) : base(Brushes.Black, false, false)
        {
            this._graph = graph;
            this._annotation = annotation;
        }

        #endregion

        #region Properties

        public override bool IsSticky
        {
            get { return this._isSticky; }
            set
            {
                if (this._isSticky == value)
                {
                    return;
                }
                this._isSticky = value;
                OnPropertyChanged("IsSticky");
            }
        }

        public override Visibility Visibility
        {
            // Always visible; there is no setter to hide it.
            get { return Visibility.Visible; }
        }

        public override Point Position
        {
            // Position is held in data coordinates, not screen pixels.
            get { return this._annotation.Position; }
            set
            {
                if (this._annotation.Position == value)
                {
                    return;
                }

                this._annotation.Position = value;
                OnPropertyChanged("Position");
            }
        }

        public override Point AnnotationLocation
        {
            // The getter always reports a zero offset, and the setter treats its value as a pixel
            // offset from the current on-screen position. For example, a point shown at (100, 50)
            // and moved by (5, -10) lands at (105, 40), which is then converted back to data
            // coordinates.
            get { return new Point(0, 0); }
            set
            {
                // Find where we are on screen
                CoordinateTransform t = ((Plotter2D)_graph.Chart).Viewport.Transform;
                Point screenPos = Position.DataToScreen(t);

                // New position location
                Point newLoc = new Point(screenPos.X + value.X, screenPos.Y + value.Y);
                // Convert that to data and store
                this.Position = newLoc.ScreenToData(t);
            }
        }

        public override string AnnotationText
        {
            get { return this._annotation.AnnotationText; }
            set { this._annotation.AnnotationText = value; }
        }

        public GraphAnnotation Annotation
        {
            get { return this._annotation; }
        }

        #endregion

        #region Commands

        protected override ICommand InitializeDeleteCommand()
        {
            // The command removes the model from the graph's list, not this view model from
            // anywhere.
            return new DeleteAnnotationCommand(this._graph.Annotations, this._annotation);
        }

        public class DeleteAnnotationCommand : ICommand
        {
            private readonly IList<GraphAnnotation> _annotations;
            private readonly GraphAnnotation _annotation;

            public DeleteAnnotationCommand(IList<GraphAnnotation> annotations, GraphAnnotation annotation)
            {
                this._annotations = annotations;
                this._annotation = annotation;
            }

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public event EventHandler CanExecuteChanged
            {
                // CanExecute never changes, so handlers are neither stored nor raised.
                add { }
                remove { }
            }

            public void Execute(object parameter)
            {
                // Removing an annotation that is already gone does nothing, so running the command
                // twice has no further effect.
                if (this._annotations.Contains(this._annotation))
                {
                    this._annotations.Remove(this._annotation);
                }
            }
        }

        #endregion
    }
}
