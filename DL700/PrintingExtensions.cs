/*
 * Formats a printed channel heading from the channel number and description, and appends the name
 * in parentheses only when it is not blank.
 */
using VelleNix.Channels;
using LORRIRIA.Printing;
using LORRIRIA.Properties;

namespace LORRIRIA;

internal static class PrintingExtensions
{
	internal static string ToHeadingFormat(this Channel ch, int i)
	{
		//Channel: {0} - {1}
		string headerFormat = Resources.ChannelTitleFormat;

		//{0} = channel number, {1} = channel description
		return string.Format(headerFormat,
			i, //[0] = Channel Number
			ch.Description + (string.IsNullOrWhiteSpace(ch.Name) ? string.Empty : string.Format(" ({0})", ch.Name))); //[1] = Channel name
	}
}
