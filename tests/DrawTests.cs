/*
 * Draws each contact type onto a Canvas and checks the polylines produced. The first is a line
 * from the base face set's point to the action face set's point, and the symbol follows with a
 * type-dependent polyline count. Model puts Top at the origin and Bottom at the gap on the z axis,
 * with an icon size of 20, so every expected coordinate follows from those two numbers. Hidden
 * contacts and coincident points are also covered.
 */
using IXRANEX.Managed;
using IXRANEX.Managed.DAFUL.FE.Contact;
using IXRANEX.Managed.Render;
using IXRANEX.Managed.Utility;
using Xunit;

namespace IXRANEX.FE.Contact.Tests
{
    /// <summary>
    /// Job: draw the contact symbol on a Canvas.
    /// </summary>
    public class DrawTests
    {
        private static Canvas Draw(ObjectBase contact)
        {
            Canvas canvas = new Canvas();
            contact.Draw(canvas);
            return canvas;
        }

        /// <summary>
        /// These are the expected polyline counts per type: FTR3D draws 8 and the other three draw
        /// 11.
        /// </summary>
        public static TheoryData<string, int> Contacts = new TheoryData<string, int>
        {
            { "FTR3D", 8 }, { "FTF3D", 11 }, { "NTSF", 11 }, { "Tie", 11 }
        };

        private static ObjectBase Create(string strType)
        {
            switch (strType)
            {
                case "FTR3D": return new FTR3D(strType);
                case "FTF3D": return new FTF3D(strType);
                case "NTSF": return new NTSF(strType);
                // Tie is the fallback, so any name not listed above builds a Tie.
                default: return new Tie(strType);
            }
        }

        [Theory]
        [MemberData(nameof(Contacts))]
        public void DrawsConnectingLineThenSymbol(string strType, int nPolylines)
        {
            Model m = new Model();
            ObjectBase contact = m.Attach(Create(strType));
            Canvas canvas = Draw(contact);
            Assert.Equal(nPolylines, canvas.Polylines.Count);
            Assert.Equal(new VectorBase[] { new Vector(0, 0, 0), new Vector(0, 0, 50) }, canvas.Polylines[0]);
            // The symbol's first bar crosses the line 40% of the way from the base point, one icon
            // size wide.
            VectorBase[] bar = canvas.Polylines[1];
            Assert.Equal(new Vector(0, 0, 20), (bar[0] + bar[1]) / 2);
            Assert.Equal(new Vector(0, 20, 0), bar[0] - bar[1]);

            contact.Hide = true;
            Assert.Empty(Draw(contact).Polylines);
        }

        [Theory]
        [InlineData("FTF3D")]
        [InlineData("NTSF")]
        [InlineData("Tie")]
        public void CoincidentPointsPushTheActionEndOneIconSize(string strType)
        {
            // A gap of 0 puts both face sets at the origin. The line then ends at (0,0,20), one
            // icon size up z, so the symbol still has length to be drawn on.
            Model m = new Model(0);
            Canvas canvas = Draw(m.Attach(Create(strType)));
            Assert.Equal(new VectorBase[] { new Vector(0, 0, 0), new Vector(0, 0, 20) }, canvas.Polylines[0]);
            Assert.Equal(11, canvas.Polylines.Count);
        }
    }
}
