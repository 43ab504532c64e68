/*
 * Base type for report statistics. Each subclass supplies resource keys and computes a value from
 * a clipped dataset in GetResult, returning a result or "-". Name and Description look up
 * localized text and fall back to the raw key. Subclasses call OnCalculationChanged when a setting
 * that alters the result changes, and they share the FormatDouble helpers for output. Instances
 * display and sort by their localized Name.
 */
using System;
using System.Collections.Generic;

using System.Text;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports.DSViewStates;
using MTCommon.Extensions;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable]
    public abstract class Statistic : MTCommon.NotifyPropertyChangedBase, IComparable<Statistic>, ICloneable, IComparable
    {
        /// <summary>
        /// Prefixes the hash code with "S"; for example, a hash of 42 gives "S42".
        /// </summary>
        public string UniqueName
        {
            get { return "S" + GetHashCode().ToString(); }
        }

        #region abstract functions and properties
        protected abstract string NameResource { get; }
        /// <summary>
        /// Falls back to the resource key itself when the lookup returns null, empty or whitespace,
        /// so a missing translation still shows a readable key.
        /// </summary>
        public virtual string Name
        {
            get
            {
                var tmp = Properties.StatisticsRes.ResourceManager.GetString(NameResource);
                if (string.IsNullOrWhiteSpace(tmp))
                    tmp = NameResource;
                return tmp;
            }
        }

        protected abstract string DescriptionResource { get; }
        public string Description
        {
            get
            {
                var tmp = Properties.StatisticsRes.ResourceManager.GetString(DescriptionResource);
                if (string.IsNullOrWhiteSpace(tmp))
                    tmp = DescriptionResource;
                return tmp;
            }
        }
        /// <summary>
        /// In the subclasses here, the result is a string, a DateTime or a TimeSpan, or "-" when it
        /// cannot be computed. appendUnit lets string results carry a unit label.
        /// </summary>
        public abstract object GetResult(ClippedDatasetVM set, bool appendUnit);
        #endregion

        #region Event
        /// <summary>
        /// Excluded from serialization, so a deserialized statistic starts with no subscribers.
        /// </summary>
        [NonSerialized]
        private EventHandler _calculationChanged;
        public event EventHandler CalculationChanged
        {
            // Lock-free add: reads the delegate, combines it with the new handler, and swaps the
            // result in with CompareExchange only if the field still holds what was read. If
            // another thread changed the field meanwhile, the loop retries on the newer value.
            add
            {
                // I believe that this needs to be atomic for this to work.
                EventHandler eventHandler = _calculationChanged;
                EventHandler value2;
                do
                {
                    value2 = eventHandler;
                    EventHandler value3 = (EventHandler)Delegate.Combine(value2, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange(ref _calculationChanged, value3, value2);
                }
                while (eventHandler != value2);
            }
            // Same compare-and-swap loop as add, using Delegate.Remove.
            remove
            {
                EventHandler eventHandler = _calculationChanged;
                EventHandler value2;
                do
                {
                    value2 = eventHandler;
                    EventHandler value3 = (EventHandler)Delegate.Remove(value2, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange(ref _calculationChanged, value3, value2);
                }
                while (eventHandler != value2);
            }
        }
        #endregion

        /// <summary>
        /// The view's ValueStringFormat is a composite format with the value at placeholder {0}.
        /// With appendUnit, a space and the view unit label follow.
        /// </summary>
        protected static string FormatDouble(ViewStateBase view,  double value, bool appendUnit)
        {
            var final = string.Format(view.ValueStringFormat, value);
            if (appendUnit)
                final = final + " " + view.Unit.Label;
            return final;
        }

        /// <summary>
        /// Rounds with MathExtensions.Round to two more digits than the view's Precision (Precision
        /// 1 gives 3), then formats with plain ToString, so the current culture applies.
        /// </summary>
        protected static string FormatHighPrecisionDouble(ViewStateBase view, double value, bool appendUnit)
        {
            var final = MathExtensions.Round(value, view.Precision + 2).ToString();
            if (appendUnit)
                final = final + " " + view.Unit.Label;
            return final;
        }

        protected virtual void OnCalculationChanged()
        {
            // Copies the delegate into a local first, so a handler removed on another thread
            // between the null check and the call cannot lead to invoking null.
            EventHandler handler = _calculationChanged;
            if (handler != null)
                handler(this, new EventArgs());
        }

        /// <summary>
        /// Raises change notifications for Name and Description so that bindings re-read the
        /// localized strings.
        /// </summary>
        internal void RefreshLocalization()
        {
            OnPropertyChanged("Name");
            OnPropertyChanged("Description");
        }

        #region ICloneable
        /// <summary>
        /// This clones the statistic; this should copy all properties as well to the new one.
        /// </summary>
        public virtual object Clone()
        {
            // Creates a new instance of the runtime type through its public parameterless
            // constructor. No settings are copied here, so subclasses with settings override
            // Clone.
            var stat = Activator.CreateInstance(this.GetType()) as Statistic;
            stat.OnCalculationChanged();
            return stat;
        }
        #endregion

        public override string ToString()
        {
            return Name;
        }

        #region IComparable<Statistic>
        public int CompareTo(Statistic other)
        {
            // A null other gives -1, so this instance sorts before null. Otherwise ordering is by
            // Name, using the current culture's string comparison.
            if (other == null)
                return -1;
            return Name.CompareTo(other.Name);
        }
        #endregion

        #region IComparable
        public int CompareTo(object obj)
        {
            // Objects that are not a Statistic become null through as, so they also give -1.
            return CompareTo(obj as Statistic);
        }
        #endregion
    }
}
