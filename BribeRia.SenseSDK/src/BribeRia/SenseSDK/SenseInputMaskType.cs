/*
 * Choice of input mask: None, SSN, Phone, Zip or Custom.
 */
namespace BribeRia.SenseSDK
{
	public enum SenseInputMaskType
	{
		None,
		SSN,
		Phone,
		Zip,
		Custom
	}
}
