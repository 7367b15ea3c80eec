// Stand-in for the host application's framework: the newer tie that replaces the obsolete FE tie.
using System;
using IXRANEX.Managed.DAFUL.Contact;
using IXRANEX.Managed.Utility;
using IXRANEX.Unit;

namespace IXRANEX.Managed.DAFUL.Flexible.Contact
{
    [Serializable]
    public class PropertyTie : Property
    {
        public bool UseGap { get; set; }
        public bool UseSlidingTie { get; set; }
    }

    /// <summary>
    /// A tie between two flexible geometries.
    /// </summary>
    [Serializable]
    public class Tie : Contact<PropertyTie>, IGenerable
    {
        private readonly Child<ContactGeom3D, Update> m_childBaseGeom;
        private readonly Child<ContactGeom3D, Update> m_childActionGeom;

        public Tie()
        {
            m_childBaseGeom = new Child<ContactGeom3D, Update>(this);
            m_childActionGeom = new Child<ContactGeom3D, Update>(this);
        }

        public ContactGeom3D BaseGeom
        {
            get { return (ContactGeom3D)m_childBaseGeom; }
        }

        public ContactGeom3D ActionGeom
        {
            get { return (ContactGeom3D)m_childActionGeom; }
        }

        /// <summary>
        /// Creates the geometry holders that are missing and initializes them.
        /// </summary>
        public override void Initialize(ConvertFactor factor)
        {
            base.Initialize(factor);
            if (BaseGeom == null)
                m_childBaseGeom.Object = new ContactGeom3D(Resource.GetText("ID_MESH_BaseGeometry"));
            if (ActionGeom == null)
                m_childActionGeom.Object = new ContactGeom3D(Resource.GetText("ID_MESH_ActionGeometry"));
            BaseGeom.Initialize(factor);
            ActionGeom.Initialize(factor);
        }

        /// <summary>
        /// This tie is the newest: nothing replaces it.
        /// </summary>
        bool IGenerable.Generable
        {
            get { return false; }
        }

        void IGenerable.ReplaceEntity(Document doc, IGenerable generableNew)
        {
            throw new NotSupportedException();
        }
    }
}
