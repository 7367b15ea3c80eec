// Stand-in for the host application's framework: geometry that contacts attach to.
using System;
using IXRANEX.Managed.Utility;

namespace IXRANEX.Managed.DAFUL
{
    /// <summary>
    /// Geometry that a contact can attach to.
    /// </summary>
    public interface IContactable
    {
        /// <summary>
        /// A point on the geometry and the direction (normal) there; false when there is none.
        /// </summary>
        bool GetPointDirection(out VectorBase point, out VectorBase direction);
    }

    public interface IContactableRigid3D : IContactable
    {
    }

    public interface IContactableFlex3D : IContactable
    {
    }

    /// <summary>
    /// A named set of faces, given by a point on it and its normal.
    /// </summary>
    [Serializable]
    public class SetFace : ObjectBase, IContactableRigid3D, IContactableFlex3D, IGapTarget
    {
        private readonly VectorBase m_point;
        private readonly VectorBase m_normal;

        public SetFace(string strName, VectorBase point, VectorBase normal) : base(strName)
        {
            m_point = point;
            m_normal = normal;
        }

        public bool GetPointDirection(out VectorBase point, out VectorBase direction)
        {
            point = m_point;
            direction = m_normal;
            return true;
        }
    }
}
