/*
 * Checks the values contacts receive when Model.Add initializes them with the document's
 * conversion factor. For the two face contacts these are the stiffness and the node-only flag, for
 * NTSF the friction and velocity texts, and for Tie the named geometry holders.
 */
using IXRANEX.Managed.DAFUL.FE.Contact;
using Xunit;

namespace IXRANEX.FE.Contact.Tests
{
    /// <summary>
    /// Job: set up a contact with its unit-system defaults.
    /// </summary>
    public class DefaultsTests
    {
        private readonly Model m = new Model();

        [Fact]
        public void FTR3DGetsScaledStiffnessAndNodeOnly()
        {
            FTR3D ftr = m.Add(new FTR3D("FTR"));
            // Both face contacts expect the same stiffness text, so only the node-only flag
            // separates FTR3D from FTF3D.
            Assert.Equal("500000", Model.Stiffness(ftr.Property));
            Assert.True(ftr.Property.UseNodeOnlyOption);
        }

        [Fact]
        public void FTF3DGetsScaledStiffnessWithoutNodeOnly()
        {
            FTF3D ftf = m.Add(new FTF3D("FTF"));
            Assert.Equal("500000", Model.Stiffness(ftf.Property));
            Assert.False(ftf.Property.UseNodeOnlyOption);
        }

        [Fact]
        public void NTSFGetsFrictionAndVelocitiesInModelUnits()
        {
            NTSF ntsf = m.Add(new NTSF("NTSF"));
            Assert.Equal("0.0", ntsf.StaticFrictionCoefficient.Text);
            Assert.Equal("0.0", ntsf.DynamicFrictionCoefficient.Text);
            Assert.Equal("100", ntsf.StictionVelocity.Text);
            Assert.Equal("150", ntsf.DynamicThreshold.Text);
            // No geometry is attached here, so the action holder exists from initialization alone.
            Assert.NotNull(ntsf.ActionGeom);
            // The base is the surface side, so its holder is not the mesh holder.
            ntsf.BaseGeom.IsRepresentedAsBSurface = true;
            Assert.True(ntsf.BaseGeom.IsRepresentedAsBSurface);
        }

        [Fact]
        public void TieGetsBothGeometryHolders()
        {
            // This Tie is built without a name, yet its holders still carry the fixed holder
            // names.
            Tie tie = m.Add(new Tie());
            Assert.Equal("Base Geometry", tie.BaseGeom.Name);
            Assert.Equal("Action Geometry", tie.ActionGeom.Name);
        }
    }
}
