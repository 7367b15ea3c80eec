/*
 * Obsolete serializable property that only stores a sliding-tie flag, which is false after
 * construction and exposed unchanged through UseSlidingTie.
 */
using System;

namespace IXRANEX.Managed.DAFUL.FE.Contact
{
    [Obsolete, Serializable]
    public class PropertyTie : Property
    {

        public PropertyTie()
        {
            this.m_bUseSlidingTie = false;
        }

        public bool UseSlidingTie
        {
            get
            {
                return this.m_bUseSlidingTie;
            }
            set
            {
                this.m_bUseSlidingTie = value;
            }
        }

        private bool m_bUseSlidingTie;
    }
}
