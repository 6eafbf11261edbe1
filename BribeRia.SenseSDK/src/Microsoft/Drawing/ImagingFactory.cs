/*
 * Creates the COM imaging factory from its class ID on the first request and returns that same
 * instance to every later caller.
 */
using System;

namespace Microsoft.Drawing
{
    public static class ImagingFactory
    {
        [CLSCompliant(false)]
        public static IImagingFactory GetImaging()
        {
            if (factory == null)
                factory = (IImagingFactory)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("327abda8-072b-11d3-9d7b-0000f81ef32e")));

            return factory;
        }

        static IImagingFactory factory = null;
    }
}
