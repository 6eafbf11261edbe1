/*
 * Sizes of the More image and of the time panel and digit images for VGA and QVGA; each QVGA value
 * is exactly half its VGA value.
 */
namespace BribeRia.SenseSDK.DrawingCE
{
    public enum SenseImages
    {
        More_Image_Height_VGA = 64,
        More_Image_Width_VGA = 36,
        More_Image_Height_QVGA = 32,
        More_Image_Width_QVGA = 18,
        Time_Panel_Image_Height_VGA = 70,
        Time_Panel_Image_Width_VGA = 160,
        Time_Panel_Image_Height_QVGA = 35,
        Time_Panel_Image_Width_QVGA = 80,
        Time_Number_Image_Height_VGA = 40,
        Time_Number_Image_Width_VGA = 24,
        Time_Number_Image_Height_QVGA = 20,
        Time_Number_Image_Width_QVGA = 12
    }
}
