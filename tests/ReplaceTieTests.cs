/*
 * Checks that ReplaceEntity carries an old Tie's geometry, gap and sliding flags, enabled state,
 * comment and name over to a newer Tie, which then takes its place in the document. Also checks
 * that the mesh geometry holder refuses the B-surface representation.
 */
using IXRANEX.Managed;
using IXRANEX.Managed.DAFUL.Contact;
using IXRANEX.Managed.DAFUL.FE.Contact;
using Xunit;

namespace IXRANEX.FE.Contact.Tests
{
    /// <summary>
    /// Jobs: replace the obsolete Tie, and the mesh geometry holder.
    /// </summary>
    public class ReplaceTieTests
    {
        [Fact]
        public void NewerTieTakesOverTheOldOne()
        {
            Model m = new Model();
            Tie old = m.Attach(new Tie("Tie1"));
            // The old Tie keeps UseGap on itself, while the newer Tie is checked for it on its
            // Property.
            old.UseGap = true;
            old.Property.UseSlidingTie = true;
            old.Enabled = false;
            old.Comment = "glued";
            Managed.DAFUL.Flexible.Contact.Tie tie = new Managed.DAFUL.Flexible.Contact.Tie();

            ((IGenerable)old).ReplaceEntity(m.Doc, tie);

            Assert.Same(m.Top, tie.BaseGeom.Geometry);
            Assert.Same(m.Bottom, tie.ActionGeom.Geometry);
            Assert.True(tie.Property.UseGap);
            Assert.True(tie.Property.UseSlidingTie);
            Assert.False(tie.Enabled);
            Assert.Equal("glued", tie.Comment);
            Assert.Equal("Tie1", tie.Name);
            Assert.Same(tie, m.Doc.Find("Tie1"));
            // Find returning the new object, together with a null Document on the old one, shows
            // the old Tie was removed and not just renamed.
            Assert.Null(old.Document);
        }

        [Fact]
        public void MeshGeometryIsNeverABSurface()
        {
            ContactGeom3D geometry = new ContactGeom3DNF("Mesh");
            geometry.IsRepresentedAsBSurface = true;
            Assert.False(geometry.IsRepresentedAsBSurface);
        }
    }
}
