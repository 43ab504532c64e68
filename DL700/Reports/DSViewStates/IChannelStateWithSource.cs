/*
 * Exposes a math channel and its report channels. Because T is declared out, an implementation for
 * a derived channel type converts to the base type.
 */
using System.Collections.Generic;
namespace LORRIRIA.Reports.DSViewStates
{
    public interface IMathChannelVM<out T> where T : ViewStateMathChannel
    {
        T MathChannel { get; }
        IEnumerable<DatasetViewState> ReportChannels { get; }
    }
}
