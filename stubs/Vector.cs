// Stand-in for the host application's framework: 3D vectors and the string table reader.
using System;
using System.Resources;

namespace IXRANEX.Managed.Utility
{
    /// <summary>
    /// A 3D vector. The operators give a <see cref="Vector"/>; * of two vectors is the cross
    /// product.
    /// </summary>
    [Serializable]
    public class VectorBase
    {
        public VectorBase()
        {
        }

        public VectorBase(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public static Vector operator +(VectorBase a, VectorBase b)
        {
            return new Vector(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        }

        public static Vector operator -(VectorBase a, VectorBase b)
        {
            return new Vector(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        }

        public static Vector operator *(VectorBase a, double d)
        {
            return new Vector(a.X * d, a.Y * d, a.Z * d);
        }

        public static Vector operator /(VectorBase a, double d)
        {
            return new Vector(a.X / d, a.Y / d, a.Z / d);
        }

        public static Vector operator *(VectorBase a, VectorBase b)
        {
            return new Vector(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        }

        public static bool operator ==(VectorBase a, VectorBase b)
        {
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return ReferenceEquals(a, b);
            return a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        }

        public static bool operator !=(VectorBase a, VectorBase b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is VectorBase && this == (VectorBase)obj;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(X, Y, Z);
        }

        /// <summary>
        /// A unit vector orthogonal to this one, from its cross product with the axis along which
        /// it is shortest.
        /// </summary>
        public Vector GetOrthoVector()
        {
            double ax = Math.Abs(X), ay = Math.Abs(Y), az = Math.Abs(Z);
            VectorBase axis = ax <= ay && ax <= az ? new Vector(1, 0, 0) : (ay <= az ? new Vector(0, 1, 0) : new Vector(0, 0, 1));
            Vector ortho = this * axis;
            ortho.MakeUnitVector();
            return ortho;
        }

        /// <summary>
        /// Scales this vector to unit length; a zero vector stays as it is.
        /// </summary>
        public void MakeUnitVector()
        {
            double length = Math.Sqrt(X * X + Y * Y + Z * Z);
            if (length == 0)
                return;
            X /= length;
            Y /= length;
            Z /= length;
        }
    }

    [Serializable]
    public class Vector : VectorBase
    {
        public Vector()
        {
        }

        public Vector(double x, double y, double z) : base(x, y, z)
        {
        }
    }

    /// <summary>
    /// Reads the string table embedded in the library.
    /// </summary>
    public static class Resource
    {
        private static readonly ResourceManager s_strings = new ResourceManager("IXRANEX.FE.Contact.Strings", typeof(Resource).Assembly);

        public static string GetText(string strId)
        {
            return s_strings.GetString(strId);
        }
    }
}
