/*
 * Button sets a message box can offer: OK, OK/Cancel, Retry/Cancel or Yes/No.
 */
namespace BribeRia.SenseSDK
{
	public enum SenseMessageBoxButtons
	{
		OK,
		OKCancel,
		RetryCancel,
		YesNo
	}
}
