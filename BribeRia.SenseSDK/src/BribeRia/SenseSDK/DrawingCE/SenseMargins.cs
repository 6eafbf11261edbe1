/*
 * Edge margins: 10 on every side for VGA, 5 for QVGA.
 */
namespace BribeRia.SenseSDK.DrawingCE
{
    public enum SenseMargins
    {
        TopBottom_VGA = 10,
        LeftRight_VGA = 10,
        TopBottom_QVGA = 5,
        LeftRight_QVGA = 5
    }
}
