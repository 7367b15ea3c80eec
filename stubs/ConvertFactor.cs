// Stand-in for the host application's unit system: factors from SI to the model's units.
using System;

namespace IXRANEX.Unit
{
    /// <summary>
    /// Converts SI values into the model's units, e.g. length 1000 for millimetres.
    /// </summary>
    [Serializable]
    public class ConvertFactor
    {
        private readonly double m_dLength;
        private readonly double m_dForce;
        private readonly double m_dTime;

        public ConvertFactor(double dLength, double dForce, double dTime)
        {
            m_dLength = dLength;
            m_dForce = dForce;
            m_dTime = dTime;
        }

        public double Velocity
        {
            get { return m_dLength / m_dTime; }
        }

        /// <summary>
        /// The factor of a dimension of F, L and T with at most one '/', e.g. "F/L" or "FT/L".
        /// </summary>
        public double this[string strDimension]
        {
            get
            {
                string[] parts = strDimension.Split('/');
                if (parts.Length > 2)
                    throw new ArgumentException(strDimension);
                return Product(parts[0]) / (parts.Length == 2 ? Product(parts[1]) : 1.0);
            }
        }

        private double Product(string strSymbols)
        {
            double factor = 1.0;
            foreach (char symbol in strSymbols)
            {
                switch (symbol)
                {
                    case 'F': factor *= m_dForce; break;
                    case 'L': factor *= m_dLength; break;
                    case 'T': factor *= m_dTime; break;
                    default: throw new ArgumentException(strSymbols);
                }
            }
            return factor;
        }
    }
}

namespace VMEntityProperty
{
}
