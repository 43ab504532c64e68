/*
 * Holds an annotation's text and its position on a graph as a serializable model whose setters
 * raise a change notification only when the value actually differs.
 */
using MTCommon;
using System;

namespace LORRIRIA.Reports
{
    [Serializable]
    public class GraphAnnotation : NotifyPropertyChangedBase
    {
        private string _annotationText;
        private System.Windows.Point _position;

        #region Construct

        /// <summary>
        /// A new annotation starts with empty text; Position stays at the default point (0,0) until
        /// it is set.
        /// </summary>
        public GraphAnnotation() : this(string.Empty) { }

        public GraphAnnotation(string annotation)
        {
            this._annotationText = annotation;
        }

        #endregion

        #region Properties

        public string AnnotationText
        {
            get { return this._annotationText; }
            set
            {
                // String equality compares contents, so assigning the same text again raises
                // nothing.
                if (value == this._annotationText)
                {
                    return;
                }
                this._annotationText = value;
                OnPropertyChanged("AnnotationText");
            }
        }

        public System.Windows.Point Position
        {
            get { return this._position; }
            set
            {
                if (value == this._position)
                {
                    return;
                }
                this._position = value;
                OnPropertyChanged("Position");
            }
        }

        #endregion
    }
}
