/*
 * Ways a buffer can be released: none, global free, COM task-memory free, or unmapping a view.
 */
namespace Microsoft.Drawing
{
	public enum BufferDisposalFlag
	{
		BufferDisposalFlagNone,
		BufferDisposalFlagGlobalFree,
		BufferDisposalFlagCoTaskMemFree,
		BufferDisposalFlagUnmapView
	}
}
