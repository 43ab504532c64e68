/*
 * Base for graph lines whose value is calculated from channels and recalculated when those
 * channels change. Channel handlers react to visibility, data and point changes by calling
 * OnCalculationChanged, which takes the subclass's GetCalculatedValue and passes it to
 * OnDisplayValueChanged. A collection handler subscribes added channels to
 * DefaultChannel_PropertyChanged and unsubscribes removed ones.
 */
using static LORRIRIA.Helpers;
using LORRIRIA.Reports.DSViewStates;
using System.Collections.Specialized;
using System.ComponentModel;
using System;
using System.Linq;

namespace LORRIRIA.Reports.Graph
{
    public abstract partial class CalculatedValueLine : ValueLine
    {
        protected CalculatedValueLine() { }

        protected CalculatedValueLine(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }

        #region Properties (abstract)

        protected abstract double GetCalculatedValue();
        protected abstract void UpdateCanBeVisible();

        #endregion

        #region Events

        /// <summary>
        /// Handles the <see cref="ViewStateBase.PropertyChanged"/> event of a channel.
        /// </summary>
        /// <param name="sender"><see cref="DSViewStates.ViewStateBase"/>.</param>
        /// <param name="e"><see cref="EventArgs"/>.</param>
        protected void channel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ViewStateBase channel = sender as ViewStateBase;

            // Senders that are not a ViewStateBase are ignored.
            if (channel != null)
            {
                switch (e.PropertyName)
                {
                    case "Visible":
                        // Visibility of the line is rechecked first, so the value is only
                        // recalculated when the line can still be shown.
                        this.UpdateCanBeVisible();

                        if (this.IsVisible)
                        {
                            // Takes the unit of the channel that became visible, then updates
                            // precision and resolution to match before recalculating.
                            this.Unit = channel.Unit;
                            this.UpdatePrecisionResolution();
                            this.OnCalculationChanged();
                        }

                        break;

                    // A change in data availability recalculates the value but keeps the current
                    // unit.
                    case "HasData":
                        this.UpdateCanBeVisible();

                        if (this.IsVisible)
                        {
                            this.OnCalculationChanged();
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Handles the <see cref="ViewStateBase.ViewPointsChanged"/> event of a channel.
        /// </summary>
        /// <param name="sender"><see cref="DSViewStates.ViewStateBase"/>.</param>
        /// <param name="e">A <see cref="ViewPointsChangedEventArgs"/> with the changed points.</param>
        protected void channel_ViewPointsChanged(object sender, ViewPointsChangedEventArgs e)
        {
            // Any change of a channel's points recalculates the value without rechecking
            // visibility.
            this.OnCalculationChanged();
        }

        protected void OnCalculationChanged()
        {
            double val = this.GetCalculatedValue();
            this.OnDisplayValueChanged(val);
        }

        private void Children_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                // OfType skips items that are not ViewStateBase, so only channels get the handler.
                foreach (DSViewStates.ViewStateBase channel in e.NewItems.OfType<DSViewStates.ViewStateBase>())
                {
                    channel.PropertyChanged += this.DefaultChannel_PropertyChanged;
                }
            }

            if (e.OldItems != null)
            {
                foreach (DSViewStates.ViewStateBase channel in e.OldItems.OfType<DSViewStates.ViewStateBase>())
                {
                    channel.PropertyChanged -= this.DefaultChannel_PropertyChanged;
                }
            }
        }

        #endregion
    }
}
