/*
 * Day-cell widths and heights for each screen size and orientation; cast a member to int to use it
 * as a number.
 */
namespace BribeRia.SenseSDK.DrawingCE
{
    public enum SenseCalendarBox
    {
        Day_Width_VGA = 63,
        Day_Height_VGA = 75,
        Day_Width_QVGA = 31,
        Day_Height_QVGA = 35,
        Day_Width_Landscape_VGA = 67,
        Day_Height_Landscape_VGA = 31,
        Day_Width_Landscape_QVGA = 34,
        Day_Height_Landscape_QVGA = 16
    }
}
