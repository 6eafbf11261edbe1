using System;
using BribeRia.SenseSDK.Resources.QVGA;
using BribeRia.SenseSDK.Resources.VGA;

namespace BribeRia.SenseSDK.DrawingCE
{
    /// <summary>
    /// <para>
    /// <strong>
    /// Loads any/all resource images into a common resource for reuse.
    /// </strong>
    /// </para>
    /// <para>
    /// A images resource factory.
    /// </para>
    /// </summary>
    public static class ResourceFactory
    {
        /// <summary>
        /// One shared instance per resolution, created on first request.
        /// </summary>
        static BribeRia.SenseSDK.Resources.QVGA.Images resQVGA = null;
        static BribeRia.SenseSDK.Resources.VGA.Images resVGA = null;

        /// <summary>
        /// Retrieves a QVGA Images resource.
        /// </summary>
        [CLSCompliant(false)]
        public static BribeRia.SenseSDK.Resources.QVGA.Images GetQVGAImaging()
        {
            // Created once; every later call returns the same object.
            if(resQVGA == null)
            {
                resQVGA = new BribeRia.SenseSDK.Resources.QVGA.Images();
            }
            return resQVGA;
        }

        /// <summary>
        /// Retrieves a VGA Images resource.
        /// </summary>
        [CLSCompliant(false)]
        public static BribeRia.SenseSDK.Resources.VGA.Images GetVGAImaging()
        {
            // Same lazy pattern as the QVGA set, held separately, so either set loads only when
            // asked for.
            if (resVGA == null)
            {
                resVGA = new BribeRia.SenseSDK.Resources.VGA.Images();
            }
            return resVGA;
        }

    }
}
