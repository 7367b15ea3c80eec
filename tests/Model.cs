using IXRANEX.Managed;
using IXRANEX.Managed.DAFUL;
using IXRANEX.Managed.DAFUL.Contact;
using IXRANEX.Managed.DAFUL.FE.Contact;
using IXRANEX.Managed.Utility;
using IXRANEX.Unit;

namespace IXRANEX.FE.Contact.Tests
{
    /// <summary>
    /// The model a host builds: a Document3D in mm, N, s with two bodies, each holding a face set.
    /// </summary>
    public class Model
    {
        public readonly Document3D Doc = new Document3D(new ConvertFactor(1000, 1, 1)) { IconSize = 20 };
        public readonly MultiObject Ground = new MultiObject("Ground");
        public readonly MultiObject Plate = new MultiObject("Plate");
        public readonly SetFace Top;
        public readonly SetFace Bottom;

        public Model(double dGap = 50)
        {
            Top = new SetFace("Top", new Vector(0, 0, 0), new Vector(0, 0, 1));
            Bottom = new SetFace("Bottom", new Vector(0, 0, dGap), new Vector(0, 0, 1));
            Ground.Add(Top);
            Plate.Add(Bottom);
            Doc.Add(Ground);
            Doc.Add(Plate);
        }

        /// <summary>
        /// Adds the contact to the document and initializes it with the document's factor.
        /// </summary>
        public T Add<T>(T contact) where T : ObjectBase
        {
            Doc.Add(contact);
            contact.Initialize(Doc.InitialConvertFactor);
            return contact;
        }

        /// <summary>
        /// Adds the contact and attaches Top as its base and Bottom as its action geometry.
        /// </summary>
        public T Attach<T>(T contact) where T : ObjectBase
        {
            Add(contact);
            if (contact is IContact c)
            {
                c.BaseGeom = Top;
                c.ActionGeom = Bottom;
            }
            else if (contact is NTSF ntsf)
            {
                ntsf.BaseGeom.Geometry = Top;
                ntsf.ActionGeom.Geometry = Bottom;
            }
            return contact;
        }

        public static string Stiffness(PropertyContact3D property)
        {
            return ((ContactStandard)property.Function).StiffCoef.Text;
        }
    }
}
