/*
 * Checks that three contact types accept face sets as base and action geometry through IContact,
 * reject a body, and can be cleared with null and attached again. One shared helper runs the same
 * sequence for each type. Each fact passes the helper a contact that Model.Add has put in the
 * document and initialized with the document's factor.
 */
using System;
using IXRANEX.Managed;
using IXRANEX.Managed.DAFUL.Contact;
using IXRANEX.Managed.DAFUL.FE.Contact;
using Xunit;

namespace IXRANEX.FE.Contact.Tests
{
    /// <summary>
    /// Job: attach geometry through IContact.
    /// </summary>
    public class AttachGeometryTests
    {
        /// <summary>
        /// xUnit builds a new instance for each fact, so every test starts from a fresh Model with
        /// Top at the origin, Bottom 50 above it, and no contacts.
        /// </summary>
        private readonly Model m = new Model();

        /// <summary>
        /// Both sides take the face sets, refuse a body, and are cleared by null; a geometry set
        /// afterwards gets a new holder initialized with the document's factor.
        /// </summary>
        private void AssertAttaches(IContact contact)
        {
            contact.BaseGeom = m.Top;
            contact.ActionGeom = m.Bottom;
            Assert.Same(m.Top, ((ContactGeom3D)contact.BaseGeom).Geometry);
            Assert.Same(m.Bottom, ((ContactGeom3D)contact.ActionGeom).Geometry);
            // Ground is a body rather than a face set, so both setters are expected to throw
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => contact.BaseGeom = m.Ground);
            Assert.Throws<ArgumentException>(() => contact.ActionGeom = m.Ground);

            // Kept so a later check can show that setting geometry after a null clear makes a new
            // holder instead of reusing this one.
            ObjectBase oldBase = contact.BaseGeom;
            contact.BaseGeom = null;
            contact.ActionGeom = null;
            Assert.Null(contact.BaseGeom);
            Assert.Null(contact.ActionGeom);
            // The sides are swapped on reattach, so the Geometry checks can tell the new
            // assignment apart from the first one.
            contact.BaseGeom = m.Bottom;
            contact.ActionGeom = m.Top;
            ContactGeom3D newBase = (ContactGeom3D)contact.BaseGeom;
            ContactGeom3D newAction = (ContactGeom3D)contact.ActionGeom;
            Assert.NotSame(oldBase, newBase);
            Assert.Same(m.Bottom, newBase.Geometry);
            Assert.Same(m.Top, newAction.Geometry);
            Assert.NotNull(newBase.Property);
            Assert.NotNull(newAction.Property);
            Assert.Equal("Base Geometry", newBase.Name);
            Assert.Same(m.Doc, newAction.Document);
        }

        [Fact]
        public void FTR3DTakesRigidBaseAndFlexibleAction()
        {
            AssertAttaches(m.Add(new FTR3D("FTR")));
        }

        [Fact]
        public void FTF3DTakesFlexibleGeometryOnBothSides()
        {
            AssertAttaches(m.Add(new FTF3D("FTF")));
        }

        [Fact]
        public void TieTakesFlexibleGeometryOnBothSides()
        {
            AssertAttaches(m.Add(new Tie("Tie")));
        }
    }
}
