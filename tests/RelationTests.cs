/*
 * Checks three interfaces on contacts that are attached with Top as base and Bottom as action.
 * These cover gap targets, the face-set marking done after a document opens, and the child list of
 * bodies. Gap targets come action first, while the child list comes base body first.
 */
using System.Collections.Generic;
using IXRANEX.Managed;
using IXRANEX.Managed.DAFUL.FE.Contact;
using Xunit;

namespace IXRANEX.FE.Contact.Tests
{
    /// <summary>
    /// Jobs: gap support, post-open compatibility and entity relations.
    /// </summary>
    public class RelationTests
    {
        private readonly Model m = new Model();

        [Fact]
        public void GapTargetsAreActionThenBase()
        {
            Assert.Equal(new IGapTarget[] { m.Bottom, m.Top }, ((IGapSupport)m.Attach(new FTR3D("C"))).Target);
            Assert.Equal(new IGapTarget[] { m.Bottom, m.Top }, ((IGapSupport)m.Attach(new FTF3D("D"))).Target);
        }

        private void AssertMarksFaceSets(ObjectBase contact)
        {
            IPostOpenDocumentForContact post = (IPostOpenDocumentForContact)contact;
            Dictionary<ObjectBase, bool> facesets = new Dictionary<ObjectBase, bool> { { m.Top, true } };
            // A disabled contact must leave the dictionary untouched, including the existing true
            // entry for Top.
            contact.Enabled = false;
            post.ChangeForCompatibility(facesets);
            Assert.Equal(new Dictionary<ObjectBase, bool> { { m.Top, true } }, facesets);

            contact.Enabled = true;
            // Once the contact is enabled, both face sets are written as false, which overwrites
            // Top's true and adds Bottom.
            post.ChangeForCompatibility(facesets);
            Assert.Equal(new Dictionary<ObjectBase, bool> { { m.Top, false }, { m.Bottom, false } }, facesets);
        }

        [Fact]
        public void EnabledFTR3DMarksItsFaceSets()
        {
            AssertMarksFaceSets(m.Attach(new FTR3D("C")));
        }

        [Fact]
        public void EnabledFTF3DMarksItsFaceSets()
        {
            AssertMarksFaceSets(m.Attach(new FTF3D("C")));
        }

        [Fact]
        public void ChildListIsBaseBodyThenActionBody()
        {
            // Ground holds Top and Plate holds Bottom, so this order means base body first, then
            // action body.
            ObjectBase[] bodies = { m.Ground, m.Plate };
            Assert.Equal(bodies, ((IEntityRelation)m.Attach(new FTR3D("C"))).GetChildList());
            Assert.Equal(bodies, ((IEntityRelation)m.Attach(new FTF3D("D"))).GetChildList());
            Assert.Equal(bodies, ((IEntityRelation)m.Attach(new Tie("E"))).GetChildList());
        }
    }
}
