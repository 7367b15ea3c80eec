/*
 * Writes a contact to template XML and reads it back into a second contact in the same document,
 * checking that geometry links and properties survive. The loaded contact is only added and never
 * attached, so its links must come from the XML. An older format with CrossCheck in place of
 * PointCheck is read too, as is a geometry name that resolves to nothing.
 */
using System.IO;
using System.Xml;
using IXRANEX.Managed;
using IXRANEX.Managed.DAFUL.Contact;
using IXRANEX.Managed.DAFUL.FE.Contact;
using Xunit;

namespace IXRANEX.FE.Contact.Tests
{
    /// <summary>
    /// Job: save a contact to a template and load it back.
    /// </summary>
    public class TemplateTests
    {
        private readonly Model m = new Model();

        private static string Write(ObjectBase contact)
        {
            StringWriter text = new StringWriter();
            // Disposing the writer at the end of the using block flushes it before the
            // StringWriter's text is taken.
            using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { Indent = true }))
                contact.WriteTemplate(writer);
            return text.ToString();
        }

        private static void Read(ObjectBase contact, string xml)
        {
            using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
                contact.ReadTemplate(reader);
        }

        [Fact]
        public void FTR3DRoundTrip()
        {
            FTR3D saved = m.Attach(new FTR3D("Saved"));
            ((ContactStandard)saved.Property.Function).StiffCoef = new Variable("123");
            // Stiffness and the node-only flag are set away from the defaults that DefaultsTests
            // expects, so the loaded values must have come from the template.
            saved.Property.UseNodeOnlyOption = false;
            saved.Property.PointCheck = PropertyContact3D.PointCheckType.Cross;
            FTR3D loaded = m.Add(new FTR3D("Loaded"));
            Read(loaded, Write(saved));
            Assert.Same(m.Top, loaded.BaseGeom.Geometry);
            Assert.Same(m.Bottom, loaded.ActionGeom.Geometry);
            Assert.Equal("123", Model.Stiffness(loaded.Property));
            Assert.False(loaded.Property.UseNodeOnlyOption);
            Assert.Equal(PropertyContact3D.PointCheckType.Cross, loaded.Property.PointCheck);
        }

        [Fact]
        public void FTF3DRoundTrip()
        {
            FTF3D saved = m.Attach(new FTF3D("Saved"));
            ((ContactStandard)saved.Property.Function).StiffCoef = new Variable("123");
            // The flag goes to true here, the reverse of the FTR3D case, because FTF3D starts
            // without node-only.
            saved.Property.UseNodeOnlyOption = true;
            saved.Property.PointCheck = PropertyContact3D.PointCheckType.Off;
            FTF3D loaded = m.Add(new FTF3D("Loaded"));
            Read(loaded, Write(saved));
            Assert.Same(m.Top, loaded.BaseGeom.Geometry);
            Assert.Same(m.Bottom, loaded.ActionGeom.Geometry);
            Assert.Equal("123", Model.Stiffness(loaded.Property));
            Assert.True(loaded.Property.UseNodeOnlyOption);
            Assert.Equal(PropertyContact3D.PointCheckType.Off, loaded.Property.PointCheck);
        }

        [Fact]
        public void TieRoundTrip()
        {
            Tie saved = m.Attach(new Tie("Saved"));
            saved.UseGap = true;
            Tie loaded = m.Add(new Tie("Loaded"));
            Read(loaded, Write(saved));
            Assert.Same(m.Top, loaded.BaseGeom.Geometry);
            Assert.Same(m.Bottom, loaded.ActionGeom.Geometry);
            Assert.True(loaded.UseGap);
        }

        /// <summary>
        /// {0} takes the base geometry's full name and {1} takes any extra elements. CrossCheck
        /// stands where newer templates carry PointCheck.
        /// </summary>
        private const string Older = @"<FTR3D>
  <Contact><Enabled>True</Enabled></Contact>
  <BaseGeometry><FullName>{0}</FullName></BaseGeometry>
  <ActionGeometry><FullName>Plate.Bottom</FullName></ActionGeometry>
  <Function Type=""STANDARD""><StiffCoef>1</StiffCoef></Function>
  <UseNodeOnlyOption>true</UseNodeOnlyOption>
  <CrossCheck>True</CrossCheck>{1}
</FTR3D>";

        [Fact]
        public void OlderCrossCheckConvertsAndPointCheckWins()
        {
            FTR3D ftr = m.Add(new FTR3D("FTR"));
            // With no PointCheck element present, CrossCheck True is expected to become
            // PointCheckType.Cross.
            Read(ftr, string.Format(Older, "Ground.Top", ""));
            Assert.Equal(PropertyContact3D.PointCheckType.Cross, ftr.Property.PointCheck);
            Assert.True(ftr.Property.UseNodeOnlyOption);

            // When both elements are read into the same contact, the explicit PointCheck Off takes
            // precedence over CrossCheck.
            Read(ftr, string.Format(Older, "Ground.Top", "\n  <PointCheck>Off</PointCheck>"));
            Assert.Equal(PropertyContact3D.PointCheckType.Off, ftr.Property.PointCheck);
        }

        [Fact]
        public void UnknownGeometryNameKeepsTheLink()
        {
            FTR3D ftr = m.Attach(new FTR3D("FTR"));
            // Nowhere.Face resolves to nothing, so the base link set by Attach stays on Top, while
            // the rest of the template, such as stiffness 1, is still applied.
            Read(ftr, string.Format(Older, "Nowhere.Face", ""));
            Assert.Same(m.Top, ftr.BaseGeom.Geometry);
            Assert.Equal("1", Model.Stiffness(ftr.Property));
        }
    }
}
