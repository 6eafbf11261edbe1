using System.ComponentModel;

namespace BribeRia.SenseSDK
{
    /// <summary>
    /// The licence check of the licensed parts (Time and the radio controls). This copy of the
    /// library holds no licence, so the check refuses.
    /// </summary>
    internal static class Licensing
    {
        internal static void _TestLicense(this object licensed)
        {
            throw new LicenseException(licensed.GetType(), licensed);
        }
    }
}
