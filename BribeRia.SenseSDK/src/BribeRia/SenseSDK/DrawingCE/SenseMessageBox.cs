/*
 * Message-box shadow, button and content sizes; landscape shadows are half the portrait ones, 16
 * to 8 for VGA.
 */
namespace BribeRia.SenseSDK.DrawingCE
{
    public enum SenseMessageBox
    {
        Shadow_VGA = 16,
        Shadow_QVGA = 8,
        Shadow_Landscape_VGA = 8,
        Shadow_Landscape_QVGA = 4,
        Button_Width_VGA = 174,
        Button_Height_VGA = 79,
        Button_Width_QVGA = 87,
        Button_Height_QVGA = 40,
        Content_Width_VGA = 425,
        Content_Width_QVGA = 212

    }
}
