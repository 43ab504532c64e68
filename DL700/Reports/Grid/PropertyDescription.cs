/*
 * Describes one output column: a property name, heading, optional format string and optional value
 * converter. GetValues pulls one value per source item, using the fetcher delegate when one is
 * given and otherwise evaluating Name as a binding path on each item with BindingEvaluator.
 * Converter, ConverterParameter and StringFormat are only stored and exposed here; GetValues does
 * not apply them.
 */
using System.Collections.Generic;
using System.Windows.Data;
using System.Collections;
using System;
using LORRIRIA.Helper_Classes;

namespace LORRIRIA.Reports.Grid
{
	/// <summary>
	/// Describes a programmatically accessed property and the way it should
	/// be output to a grid or similar data visualization.
	/// </summary>
	public class PropertyDescription
	{
        #region Fields

        private string name;
        private string heading;
        private IValueConverter converter;
        private object converterParameter;
        private string stringFormat;
        private Func<object, object> propertyFetcher;
        
        /// <summary>
        /// Used only by GetValues when no PropertyFetcher was supplied.
        /// </summary>
        private BindingEvaluator evaluator = new BindingEvaluator();
        #endregion

        #region Constructors

		public PropertyDescription(string name, string heading, Func<object, object> fetcher, string stringFormat = null)
		{
			this.Name = name;
			this.Heading = heading;
			this.StringFormat = stringFormat;
			this.PropertyFetcher = fetcher;
		}

		/// <summary>
		/// Same as the first constructor, but also records a converter and its optional parameter.
		/// </summary>
		public PropertyDescription(string name, string heading, Func<object, object> fetcher, string stringFormat, IValueConverter converter, object converterParameter = null)
		{
			this.Name = name;
			this.Heading = heading;
			this.StringFormat = stringFormat;
			this.PropertyFetcher = fetcher;
			this.Converter = converter;
			this.ConverterParameter = converterParameter;
		}

        #endregion

		#region Properties

        public string Name
        {
            get { return name; }
            private set { name = value; }
        }

        public string Heading
        {
            get { return heading; }
            private set { heading = value; }
        }

        public IValueConverter Converter
        {
            get { return converter; }
            private set { converter = value; }
        }

        public object ConverterParameter
        {
            get { return converterParameter; }
            private set { converterParameter = value; }
        }

        public string StringFormat
        {
            get { return stringFormat; }
            private set { stringFormat = value; }
        }

        public Func<object, object> PropertyFetcher
        {
            get { return propertyFetcher; }
            private set { propertyFetcher = value; }
        } 

		#endregion

		/// <summary>
		/// Returns a new list with exactly one entry per source item, in enumeration order; null
		/// results are kept so positions line up with the source rows. The fetcher takes
		/// precedence: when present, Name is never evaluated.
		/// </summary>
		public IEnumerable<object> GetValues(IEnumerable source)
		{
			if (PropertyFetcher != null)
			{
				List<Object> temp = new List<object>();
				foreach (object o in source)
				{
					temp.Add(PropertyFetcher(o));
				}
				return temp;
			}
			else
			{
				List<Object> temp = new List<object>();
				foreach (object o in source)
				{
					// Name is treated as a binding path on each item, so it must match a property
					// path of the items' type.
					temp.Add(evaluator.GetValue(o, Name));
				}
				return temp;
			}
		}
	}
}
