// Stand-in for the host application's renderer: it keeps the pen settings and records each
// polyline drawn, so that a caller can read what was drawn.
using System.Collections.Generic;
using System.Drawing;
using IXRANEX.Managed.Utility;

namespace IXRANEX.Managed.Render
{
    public class Canvas
    {
        public enum LineType
        {
            Solid,
            vmSolid
        }

        public Canvas()
        {
            Polylines = new List<VectorBase[]>();
        }

        public Color Color { get; set; }
        public double LineWeight { get; set; }
        public LineType LineShape { get; set; }

        /// <summary>
        /// The points of each polyline drawn, in order.
        /// </summary>
        public List<VectorBase[]> Polylines { get; private set; }

        public void DrawPolyline(VectorBase[] points)
        {
            Polylines.Add((VectorBase[])points.Clone());
        }
    }
}
