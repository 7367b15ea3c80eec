// Stand-in for the host application's framework: the base contact classes, their geometry
// holders and properties, and the contact function.
using System;
using System.Xml;
using IXRANEX.Managed.Utility;
using IXRANEX.Unit;

namespace IXRANEX.Managed.DAFUL.Contact
{
    /// <summary>
    /// A contact between a base and an action geometry.
    /// </summary>
    public interface IContact
    {
        ObjectBase BaseGeom { get; set; }
        ObjectBase ActionGeom { get; set; }
        Property Property { get; set; }
    }

    /// <summary>
    /// Base of the contacts, with their property.
    /// </summary>
    [Serializable]
    public class Contact<TProperty> : ObjectBase where TProperty : Property, new()
    {
        public Contact()
        {
        }

        public Contact(string strName) : base(strName)
        {
        }

        public TProperty Property { get; set; }

        /// <summary>
        /// Makes the property when it is missing and initializes it with the factor.
        /// </summary>
        public override void Initialize(ConvertFactor factor)
        {
            base.Initialize(factor);
            if (Property == null)
                Property = new TProperty();
            Property.Initialize(factor);
        }

        protected override void WriteTemplateImpl(XmlWriter writer)
        {
            writer.WriteStartElement("Contact");
            writer.WriteElementString("Enabled", Enabled.ToString());
            writer.WriteElementString("Comment", Comment);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads the Contact element; the reader is left on its end tag.
        /// </summary>
        protected override void ReadTemplateImpl(XmlReader reader)
        {
            XmlReader subReader = reader.ReadSubtree();
            try
            {
                subReader.ReadToDescendant("Enabled");
                Enabled = bool.Parse(subReader.ReadElementString());
                if (subReader.IsStartElement("Comment"))
                    Comment = subReader.ReadElementString();
            }
            finally
            {
                subReader.Close();
            }
        }
    }

    /// <summary>
    /// Holder of the geometry on one side of a contact.
    /// </summary>
    [Serializable]
    public class ContactGeomBase<TProperty> : ObjectBase where TProperty : Property, new()
    {
        protected ContactGeomBase()
        {
        }

        protected ContactGeomBase(string strName) : base(strName)
        {
        }

        public IContactable Geometry { get; set; }
        public TProperty Property { get; private set; }

        /// <summary>
        /// The geometry's full name; empty when there is none.
        /// </summary>
        public string GeometryFullName
        {
            get
            {
                ObjectBase geometry = Geometry as ObjectBase;
                return geometry == null ? string.Empty : geometry.FullName;
            }
        }

        public override void Initialize(ConvertFactor factor)
        {
            base.Initialize(factor);
            if (Property == null)
                Property = new TProperty();
            Property.Initialize(factor);
        }

        /// <summary>
        /// Finds the geometry held here by its name.
        /// </summary>
        public override ObjectBase FindLocal(string strName)
        {
            ObjectBase geometry = Geometry as ObjectBase;
            if (geometry != null && geometry.Name == strName)
                return geometry;
            return base.FindLocal(strName);
        }
    }

    [Serializable]
    public class PropertyContactGeom3D : Property
    {
    }

    /// <summary>
    /// Holder of a 3D geometry.
    /// </summary>
    [Serializable]
    public class ContactGeom3D : ContactGeomBase<PropertyContactGeom3D>
    {
        private bool m_bBSurface;

        protected ContactGeom3D()
        {
        }

        public ContactGeom3D(string strName) : base(strName)
        {
        }

        public virtual bool IsRepresentedAsBSurface
        {
            get { return m_bBSurface; }
            set { m_bBSurface = value; }
        }

        /// <summary>
        /// The geometry's point and direction; false with no geometry.
        /// </summary>
        public bool GetPointDirectionOnGeometry(ref VectorBase point, ref VectorBase direction)
        {
            return Geometry != null && Geometry.GetPointDirection(out point, out direction);
        }
    }

    /// <summary>
    /// Property of the 3D contacts: the contact function and the node and point check options.
    /// </summary>
    [Serializable]
    public class PropertyContact3D : Property
    {
        public enum PointCheckType
        {
            Single,
            Cross,
            Off
        }

        public ContactFunction Function { get; set; }
        public bool UseNodeOnlyOption { get; set; }
        public PointCheckType PointCheck { get; set; }

        /// <summary>
        /// Makes a standard function when none is set.
        /// </summary>
        public override void Initialize(ConvertFactor factor)
        {
            base.Initialize(factor);
            if (Function == null)
                Function = new ContactStandard();
            Function.Initialize(factor);
        }

        /// <summary>
        /// The point check of an older template's CrossCheck flag.
        /// </summary>
        public PointCheckType LoadOldVersion(bool bCrossCheck)
        {
            return bCrossCheck ? PointCheckType.Cross : PointCheckType.Single;
        }
    }

    /// <summary>
    /// The force law of a contact.
    /// </summary>
    [Serializable]
    public class ContactFunction : ObjectBase
    {
        public enum FunctionType
        {
            STANDARD
        }

        public ContactFunction(FunctionType type)
        {
            Type = type;
        }

        public FunctionType Type { get; private set; }
    }

    /// <summary>
    /// The standard force law, with its stiffness coefficient. Its template is a Function
    /// element.
    /// </summary>
    [Serializable]
    public class ContactStandard : ContactFunction
    {
        public ContactStandard() : base(FunctionType.STANDARD)
        {
        }

        public Variable StiffCoef { get; set; }

        protected override void WriteTemplateImpl(XmlWriter writer)
        {
            writer.WriteStartElement("Function");
            writer.WriteAttributeString("Type", Type.ToString());
            writer.WriteElementString("StiffCoef", StiffCoef == null ? string.Empty : StiffCoef.Text);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads the Function element; the reader is left on its end tag.
        /// </summary>
        protected override void ReadTemplateImpl(XmlReader reader)
        {
            XmlReader subReader = reader.ReadSubtree();
            try
            {
                if (subReader.ReadToDescendant("StiffCoef"))
                    StiffCoef = new Variable(subReader.ReadElementString());
            }
            finally
            {
                subReader.Close();
            }
        }
    }

    public static class ContactHelper
    {
        /// <summary>
        /// The body that owns the geometry; null for null or for a geometry no body owns.
        /// </summary>
        public static ObjectBase GetConnectorFromGeometry(ObjectBase geometry)
        {
            ObjectBase owner = geometry == null ? null : geometry.Owner;
            while (owner != null && !(owner is MultiObject))
                owner = owner.Owner;
            return owner;
        }
    }

    /// <summary>
    /// A reference whose prototype is a contact.
    /// </summary>
    [Serializable]
    public class ReferenceContact : Reference
    {
        public ReferenceContact(ObjectBase contact) : base(contact)
        {
        }
    }
}
