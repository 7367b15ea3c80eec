/*
 * Checks that FTR3D and FTF3D each produce exactly one ReferenceContact whose Prototype is the
 * contact itself. Instantiating that reference must draw the same polyline counts as DrawTests
 * gets by drawing directly, 8 and 11. ReferenceType must equal the type name.
 */
using System.Collections.Generic;
using IXRANEX.Managed;
using IXRANEX.Managed.DAFUL.Contact;
using IXRANEX.Managed.DAFUL.FE.Contact;
using IXRANEX.Managed.Render;
using Xunit;

namespace IXRANEX.FE.Contact.Tests
{
    /// <summary>
    /// Job: references of FTR3D and FTF3D.
    /// </summary>
    public class ReferenceTests
    {
        private readonly Model m = new Model();

        private static void AssertReferences(ObjectBase contact, string strType, int nPolylines)
        {
            IReferencable referencable = (IReferencable)contact;
            LinkedList<Reference> references = new LinkedList<Reference>();
            // MakeReference appends to the list it is given, so starting from an empty list lets
            // Assert.Single check that exactly one reference was added.
            referencable.MakeReference(references);
            ReferenceContact reference = Assert.IsType<ReferenceContact>(Assert.Single(references));
            Assert.Same(contact, reference.Prototype);

            Canvas canvas = new Canvas();
            referencable.Instantiate(reference, canvas);
            Assert.Equal(nPolylines, canvas.Polylines.Count);
            Assert.Equal(strType, contact.ReferenceType);
        }

        [Fact]
        public void FTR3DIsReferencedAndDrawnThroughIt()
        {
            AssertReferences(m.Attach(new FTR3D("C")), "FTR3D", 8);
        }

        [Fact]
        public void FTF3DIsReferencedAndDrawnThroughIt()
        {
            AssertReferences(m.Attach(new FTF3D("C")), "FTF3D", 11);
        }
    }
}
