using System;
using IXRANEX.Managed;
using IXRANEX.Managed.Utility;

namespace IXRANEX.Managed.DAFUL.FE.Contact
{
    /// <summary>
    /// Property class of NTSF contact.
    /// </summary>
    [Serializable()]
    public class PropertyNTSF : Property
    {
        /// <summary>
        /// default constructor function.
        /// </summary>
        public PropertyNTSF()
        {
        }
    }
}
