/*
 * Holds one annotation's text and index, raising change notifications when either value actually
 * changes. It also carries a database key and is marked serializable.
 */
using System;
using MTCommon;

namespace LORRIRIA.Reports
{
    /// <summary>
    /// Defines a VSAnnotation annotation object 
    /// </summary>
    [Serializable]
    public class VSAnnotation : NotifyPropertyChangedBase, VelleNix.IHaveDatabaseKey
    {
        private string _annotationText;
        private int _Index;
        long _databaseKey;

        /// <summary>
        /// Constructs a new Annotation
        /// </summary>
        /// <param name="index">the index</param>
        /// <param name="annotation">the text to store</param>
        public VSAnnotation(int index) : this(index, string.Empty) { }

        public VSAnnotation(int index, string annotation)
        {
            // Fields are assigned directly, so constructing an annotation raises no change
            // notifications.
            _annotationText = annotation;
            _Index = index;
        }

        public string AnnotationText
        {
            get { return _annotationText; }
            set
            {
                // Assigning an equal string does nothing, so bindings are not notified
                // redundantly.
                if (value != _annotationText)
                {
                    _annotationText = value;
                    OnPropertyChanged("AnnotationText");
                }
            }
        }

        public int Index
        {
            get { return _Index; }
            // Only code inside the class can change the index; from outside it is fixed at
            // construction.
            private set
            {
                if (value != _Index)
                {
                    _Index = value;
                    OnPropertyChanged("Index");
                }
            }
        }

        /// <summary>
        /// A plain property with no change notification; the key stays 0 until it is assigned.
        /// </summary>
        public long DatabaseKey { get { return _databaseKey; } set { _databaseKey = value; } }
    }
}
