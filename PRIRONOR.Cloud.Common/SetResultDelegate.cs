/*
 * Callback type that reports a CloudResult together with a detail string.
 */
namespace PRIRONOR.Cloud.Common
{
	public delegate void SetResultDelegate(CloudResult result,string detail);
}
