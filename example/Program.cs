// The host's part for the four contacts: build a model, attach the contacts, draw them, save
// and load a template, and replace the obsolete tie.
using System;
using System.IO;
using System.Xml;
using IXRANEX.Managed;
using IXRANEX.Managed.DAFUL;
using IXRANEX.Managed.DAFUL.Contact;
using IXRANEX.Managed.DAFUL.FE.Contact;
using IXRANEX.Managed.Render;
using IXRANEX.Managed.Utility;
using IXRANEX.Unit;

// Millimetres, newtons, seconds.
Document3D doc = new Document3D(new ConvertFactor(1000, 1, 1)) { IconSize = 20 };
// The ground's face lies at z 0 with normal +z and the plate's at z 50 with normal -z, so the two
// faces look at each other 50 mm apart. MultiObject.Add makes each body the owner of its face.
MultiObject ground = new MultiObject("Ground");
SetFace groundFace = new SetFace("Top", new Vector(0, 0, 0), new Vector(0, 0, 1));
ground.Add(groundFace);
MultiObject plate = new MultiObject("Plate");
SetFace plateFace = new SetFace("Bottom", new Vector(0, 0, 50), new Vector(0, 0, -1));
plate.Add(plateFace);
// Once the bodies sit in the document, the faces' full names drop the document level, e.g.
// "Ground.Top" and "Plate.Bottom".
doc.Add(ground);
doc.Add(plate);

// Adds the contact before Initialize, so its Owner is already the document when it initializes.
// Contacts that implement IContact then get the ground face as base and the plate face as action.
T Create<T>(T contact) where T : ObjectBase
{
    doc.Add(contact);
    contact.Initialize(doc.InitialConvertFactor);
    if (contact is IContact c)
    {
        c.BaseGeom = groundFace;
        c.ActionGeom = plateFace;
    }
    return contact;
}

// A fresh Canvas each time, so the count covers this contact's drawing only.
int Polylines(ObjectBase contact)
{
    Canvas canvas = new Canvas();
    contact.Draw(canvas);
    return canvas.Polylines.Count;
}

FTR3D ftr = Create(new FTR3D("FTR3D1"));
FTF3D ftf = Create(new FTF3D("FTF3D1"));
NTSF ntsf = Create(new NTSF("NTSF1"));
// Sets the faces on the NTSF's geometry holders through their Geometry.
ntsf.BaseGeom.Geometry = groundFace;
ntsf.ActionGeom.Geometry = plateFace;
Tie tie = Create(new Tie("Tie1"));
tie.UseGap = true;

// The cast expects the property's function to be a ContactStandard.
Console.WriteLine($"FTR3D {ftr.Name}: stiffness {((ContactStandard)ftr.Property.Function).StiffCoef.Text}, node-only {ftr.Property.UseNodeOnlyOption}, {Polylines(ftr)} polylines");
Console.WriteLine($"FTF3D {ftf.Name}: stiffness {((ContactStandard)ftf.Property.Function).StiffCoef.Text}, node-only {ftf.Property.UseNodeOnlyOption}, {Polylines(ftf)} polylines");
Console.WriteLine($"NTSF {ntsf.Name}: friction {ntsf.StaticFrictionCoefficient.Text}/{ntsf.DynamicFrictionCoefficient.Text}, stiction velocity {ntsf.StictionVelocity.Text}, threshold {ntsf.DynamicThreshold.Text}, {Polylines(ntsf)} polylines");
Console.WriteLine($"Tie {tie.Name}: {tie.BaseGeom.GeometryFullName} to {tie.ActionGeom.GeometryFullName}, use gap {tie.UseGap}, {Polylines(tie)} polylines");

// Cross is set before writing, so the load below shows whether the point check comes back.
ftr.Property.PointCheck = PropertyContact3D.PointCheckType.Cross;
StringWriter text = new StringWriter();
using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true }))
    ftr.WriteTemplate(writer);
Console.WriteLine(text);

// Added and initialized like Create, but with no geometry set, so its base and action show what
// the template alone restores.
FTR3D loaded = new FTR3D("FTR3D2");
doc.Add(loaded);
loaded.Initialize(doc.InitialConvertFactor);
using (XmlReader reader = XmlReader.Create(new StringReader(text.ToString())))
    loaded.ReadTemplate(reader);
Console.WriteLine($"Loaded {loaded.Name}: base {loaded.BaseGeom.GeometryFullName}, action {loaded.ActionGeom.GeometryFullName}, stiffness {((ContactStandard)loaded.Property.Function).StiffCoef.Text}, node-only {loaded.Property.UseNodeOnlyOption}, point check {loaded.Property.PointCheck}");

IXRANEX.Managed.DAFUL.Flexible.Contact.Tie newTie = new IXRANEX.Managed.DAFUL.Flexible.Contact.Tie();
((IGenerable)tie).ReplaceEntity(doc, newTie);
// Find splits "Tie1" on dots and matches by name in the document's list.
Console.WriteLine($"Replaced by the newer tie {newTie.Name}: {newTie.BaseGeom.GeometryFullName} to {newTie.ActionGeom.GeometryFullName}, use gap {newTie.Property.UseGap}, sliding {newTie.Property.UseSlidingTie}, enabled {newTie.Enabled}, document finds it: {doc.Find("Tie1") == newTie}");
