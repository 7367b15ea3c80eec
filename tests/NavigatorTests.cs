/*
 * Checks the XML that contacts give the model navigator, read through INavigatorItem. Contacts
 * attached in the document list their own name and both geometry holders. Contacts owned by a body
 * give an empty string.
 */
using IXRANEX.Managed;
using IXRANEX.Managed.DAFUL.FE.Contact;
using Xunit;

namespace IXRANEX.FE.Contact.Tests
{
    /// <summary>
    /// Job: the model navigator.
    /// </summary>
    public class NavigatorTests
    {
        private readonly Model m = new Model();

        private static string Navigator(ObjectBase contact)
        {
            return ((INavigatorItem)contact).GetModelNavigatorInformation();
        }

        private static void AssertNodes(ObjectBase contact)
        {
            string xml = Navigator(contact);
            Assert.Contains("Name=\"C\"", xml);
            Assert.Contains("Name=\"Base Geometry\"", xml);
            Assert.Contains("Name=\"Action Geometry\"", xml);
        }

        [Fact]
        public void ContactsListTheirGeometryNodes()
        {
            // All three contacts share the name C in one document, and the helper only looks for
            // substrings, so the duplicate name does not affect the checks.
            AssertNodes(m.Attach(new FTR3D("C")));
            AssertNodes(m.Attach(new FTF3D("C")));
            AssertNodes(m.Attach(new NTSF("C")));
        }

        [Fact]
        public void ContactOwnedByMultiObjectIsLeftOut()
        {
            FTR3D ftr = new FTR3D("C");
            FTF3D ftf = new FTF3D("C");
            // These contacts go into the Ground body rather than the document and are then
            // initialized by hand, the way Model.Add would do it.
            m.Ground.Add(ftr);
            m.Ground.Add(ftf);
            ftr.Initialize(m.Doc.InitialConvertFactor);
            ftf.Initialize(m.Doc.InitialConvertFactor);
            Assert.Equal(string.Empty, Navigator(ftr));
            Assert.Equal(string.Empty, Navigator(ftf));
        }
    }
}
