/*
 * Checks FindLocal on each contact type after Model.Attach. The two holder names resolve to the
 * contact's own holders, and the face set names resolve to the attached Top and Bottom. An unknown
 * name gives null.
 */
using IXRANEX.Managed;
using IXRANEX.Managed.DAFUL.FE.Contact;
using Xunit;

namespace IXRANEX.FE.Contact.Tests
{
    /// <summary>
    /// Job: find by name (FindLocal).
    /// </summary>
    public class FindTests
    {
        private readonly Model m = new Model();

        private void AssertFinds(ObjectBase contact, ObjectBase baseGeom, ObjectBase actionGeom)
        {
            Assert.Same(baseGeom, contact.FindLocal("Base Geometry"));
            Assert.Same(actionGeom, contact.FindLocal("Action Geometry"));
            // The search reaches past the holders to the geometry they hold, so face set names
            // also resolve through the contact.
            Assert.Same(m.Top, contact.FindLocal("Top"));
            Assert.Same(m.Bottom, contact.FindLocal("Bottom"));
            // A name that matches neither a holder nor its geometry returns null instead of
            // throwing.
            Assert.Null(contact.FindLocal("Nothing"));
        }

        [Fact]
        public void FTR3DFindsHoldersThenTheirGeometry()
        {
            FTR3D c = m.Attach(new FTR3D("C"));
            AssertFinds(c, c.BaseGeom, c.ActionGeom);
        }

        [Fact]
        public void FTF3DFindsHoldersThenTheirGeometry()
        {
            FTF3D c = m.Attach(new FTF3D("C"));
            AssertFinds(c, c.BaseGeom, c.ActionGeom);
        }

        [Fact]
        public void NTSFFindsHoldersThenTheirGeometry()
        {
            NTSF c = m.Attach(new NTSF("C"));
            AssertFinds(c, c.BaseGeom, c.ActionGeom);
        }

        [Fact]
        public void TieFindsHoldersThenTheirGeometry()
        {
            Tie c = m.Attach(new Tie("C"));
            AssertFinds(c, c.BaseGeom, c.ActionGeom);
        }
    }
}
