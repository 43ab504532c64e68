/*
 * Generic base for math channel editor view models. It holds the channel being edited and the
 * report's datasets, both fixed at construction.
 */
#region Using Directives

using System.Collections.Generic;

using ObdaLio.Helpers;
using ObdaLio.ViewModels;
using MTCommon;

#endregion

namespace LORRIRIA.Reports.DSViewStates
{
    public abstract class MathChannelVM<T> : NotifyPropertyChangedBase, IMathChannelVM<T> where T : ViewStateMathChannel
    {
        public MathChannelVM(T mathChannel, IEnumerable<DatasetViewState> channels)
        {
            this.mathChannel = mathChannel;
            this.channels = channels;
        }

        private readonly T mathChannel;
        public T MathChannel
        {
            get { return mathChannel; }
        }

        /// <summary>
        /// Kept as the caller passed it; the properties view model passes a list snapshot taken at
        /// selection time.
        /// </summary>
        private readonly IEnumerable<DatasetViewState> channels;
        public IEnumerable<DatasetViewState> ReportChannels
        {
            get { return channels; }
        }
    }
}
