/*
 * FTR3D links a base geometry, which must be IContactableRigid3D, to an action geometry, which
 * must be IContactableFlex3D, and keeps each in a Child wrapper owned by this contact. The
 * constructors create both wrappers. The named constructor and Initialize also create default
 * geometries, and Initialize passes the convert factor down to them. WriteTemplateImpl and
 * ReadTemplateImpl store the geometry full names and property options in one fixed element order,
 * so each must mirror the other. Draw renders a connector glyph between the two geometries, and
 * the interface members expose the same two geometries for navigation, references, gap checks and
 * face-set compatibility marking.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using IXRANEX.Managed;
using IXRANEX.Managed.DAFUL.Contact;
using IXRANEX.Managed.Render;
using IXRANEX.Managed.Utility;
using IXRANEX.Unit;

namespace IXRANEX.Managed.DAFUL.FE.Contact
{
    /// <summary>
    /// FTR3D Contact.
    /// </summary>
    [Serializable()]
    public class FTR3D : Managed.DAFUL.Contact.Contact<PropertyFTR3D>, Managed.DAFUL.Contact.IContact, Managed.IEntityRelation, Managed.IReferencable, IGapSupport, Managed.IPostOpenDocumentForContact
    {
        /// <summary>
        /// Wrapper behind BaseGeom, created with this contact as owner. The BaseGeom getter and
        /// setter dereference it, so every constructor must create it before any geometry is
        /// assigned.
        /// </summary>
        private Child<Managed.DAFUL.Contact.ContactGeom3D, ObjectBase.Update> m_childBaseGeom;
        private Child<ContactGeom3DNF, ObjectBase.Update> m_childActionGeom;
    
        /// <summary>
        /// Only the wrappers are created here and no geometry is assigned; Initialize supplies
        /// default geometries when BaseGeom or ActionGeom read null.
        /// </summary>
        public FTR3D()
        {
            m_childBaseGeom = new IXRANEX.Managed.Child<IXRANEX.Managed.DAFUL.Contact.ContactGeom3D,ObjectBase.Update>(this);
            m_childActionGeom = new IXRANEX.Managed.Child<ContactGeom3DNF,ObjectBase.Update>(this);
        }

        /// <summary>
        /// Constructor function of FTR3D.
        /// </summary>
        /// <param name="strName">Name of the FTR3D</param>
        public FTR3D(string strName)
            : base(strName)
        {
            m_childBaseGeom = new IXRANEX.Managed.Child<IXRANEX.Managed.DAFUL.Contact.ContactGeom3D, ObjectBase.Update>(this);
            m_childActionGeom = new IXRANEX.Managed.Child<ContactGeom3DNF, ObjectBase.Update>(this);

            // These assignments go through the property setters, which write Child.Object, so the
            // wrappers created just above must already exist.
            BaseGeom = new IXRANEX.Managed.DAFUL.Contact.ContactGeom3D(Resource.GetText("ID_MESH_BaseGeometry"));
            ActionGeom = new ContactGeom3DNF(Resource.GetText("ID_MESH_ActionGeometry"));
        }

        /// <summary>
        /// Initialize this object by using specific convert factor
        /// </summary>
        /// <param name="factor"> A ConvertFactor object used to convert the properties</param>
        public override void Initialize(ConvertFactor factor)
        {
            // The base contact is initialized first, then any missing geometry is created, and
            // both geometries get the same factor so their units match the contact's.
            base.Initialize(factor);

            if (BaseGeom == null)
            {
                BaseGeom = new IXRANEX.Managed.DAFUL.Contact.ContactGeom3D(Resource.GetText("ID_MESH_BaseGeometry"));
            }
            if (ActionGeom == null)
            {
                ActionGeom = new ContactGeom3DNF(Resource.GetText("ID_MESH_ActionGeometry"));
            }
    
            BaseGeom.Initialize(factor);
            ActionGeom.Initialize(factor);
        }
        
        /// <summary>
        /// Lookup order is: the base class, then an exact, case-sensitive match on either
        /// geometry's own Name, then a search inside BaseGeom, then inside ActionGeom. The first
        /// hit wins, so a name found under BaseGeom shadows the same name under ActionGeom. The
        /// method returns null when nothing matches.
        /// </summary>
        public override ObjectBase FindLocal(string strName)
        {
            ObjectBase obj = base.FindLocal(strName);
            if (obj != null)
                return obj;
    
            if (BaseGeom != null && BaseGeom.Name.Equals(strName))
            {
                return BaseGeom;
            }
    
            if (ActionGeom != null && ActionGeom.Name.Equals(strName))
            {
                return ActionGeom;
            }
    
            // Find runs once for the test and again for the return value.
            if (BaseGeom != null && BaseGeom.Find(strName) != null)
            {
                return BaseGeom.Find(strName);
            }
            if (ActionGeom != null && ActionGeom.Find(strName) != null)
            {
                return ActionGeom.Find(strName);
            }
            return null;
        }
    
        /// <summary>
        /// Returns false and adds nothing when the owner is a MultiObject or when the base class
        /// declines. Otherwise the base and action geometry nodes are appended under xmlEle in that
        /// order.
        /// </summary>
        protected override bool GetModelNavigatorInformationImpl(XmlDocument xmlDom, XmlElement xmlEle, bool bHasChild)
        {
            ObjectBase owner = base.Owner as ObjectBase;
            if ((owner != null) && (owner is MultiObject))
                return false;
    
            if (!base.GetModelNavigatorInformationImpl(xmlDom, xmlEle, bHasChild))
                return false;
    
            // Base Geometry
            ((INavigatorItem)BaseGeom).GetModelNavigatorInformationImpl(xmlDom, xmlEle, true);
    
            // Action Geometry
            ((INavigatorItem)ActionGeom).GetModelNavigatorInformationImpl(xmlDom, xmlEle, true);

            return true;
        }
        
        /// <summary>
        /// Writes the FTR3D element in this order: the Contact content from the base class,
        /// BaseGeometry/FullName, ActionGeometry/FullName, an optional Function, UseNodeOnlyOption
        /// and PointCheck. ReadTemplateImpl walks the same sequence, so any reordering must be made
        /// in both.
        /// </summary>
        protected override void WriteTemplateImpl(XmlWriter writer)
        {
            // Element Begin
            writer.WriteStartElement("FTR3D");
    
            // Contact
            base.WriteTemplateImpl(writer);
    
            // Element BaseGeometry
            writer.WriteStartElement("BaseGeometry");
            // BaseGeom and ActionGeom are dereferenced directly, so both must be set before a
            // template is written.
            string strBaseGeomFullName = BaseGeom.GeometryFullName;
            writer.WriteElementString("FullName", strBaseGeomFullName);
            writer.WriteEndElement();
    
            // Element ActionGeometry
            writer.WriteStartElement("ActionGeometry");
            string strActionGeomFullName = ActionGeom.GeometryFullName;
            writer.WriteElementString("FullName", strActionGeomFullName);
            writer.WriteEndElement();
    
            // Property
            PropertyContact3D property = this.Property as PropertyContact3D;
            // The option elements are written only when Property is a PropertyContact3D; otherwise
            // the element ends after ActionGeometry.
            if (property != null)
            {
                if (property.Function != null)
                {
                    property.Function.WriteTemplate(writer);

                }
                // bool.ToString yields "True" or "False"; the reader upper-cases this text before
                // comparing it with "TRUE".
                writer.WriteElementString("UseNodeOnlyOption", property.UseNodeOnlyOption.ToString());
                writer.WriteElementString("PointCheck", property.PointCheck.ToString());
            }

            // Element End
            writer.WriteEndElement();
        }
    
        /// <summary>
        /// All reading happens on a subtree reader. Closing it in finally hands the outer reader
        /// back at the end of this element, even when parsing throws.
        /// </summary>
        protected override void ReadTemplateImpl(XmlReader reader)
        {
            reader.MoveToContent();
            XmlReader subReader = reader.ReadSubtree();
            try
            {
                subReader.ReadToDescendant("FTR3D");
    
                // Contact
                subReader.ReadToDescendant("Contact");
                base.ReadTemplateImpl(subReader);
    
                // Base Geometry
                subReader.ReadToNextSibling("BaseGeometry");
                subReader.ReadToDescendant("FullName");

                string strBase = subReader.ReadElementString();
                // A geometry is resolved by its full name through Document.Find. When the name is
                // not found, or it resolves to the geometry already linked, nothing changes and no
                // events are raised.
                ObjectBase objBase = Document.Find(strBase);
                if ((objBase != null) && objBase != BaseGeom.Geometry)
                {
                    BaseGeom.Geometry = objBase as IContactable;
                    // After relinking, listeners get a LinkReferenced update for the wrapper, and
                    // the document is sent freshly built navigator XML so the tree shows the new
                    // link.
                    this.raise_OnUpdate(BaseGeom, new LinkEventArgs(NotifyReason.LinkReferenced));

                    string navigatorString = (this as INavigatorItem).GetModelNavigatorInformation();
                    Document.raise_OnChildUpdated(this, new DocumentEventArgs(navigatorString));
                }
                
                // This consumes the closing BaseGeometry tag, so the next sibling search starts at
                // ActionGeometry.
                subReader.ReadEndElement();
    
                // Action Geometry
                subReader.ReadToNextSibling("ActionGeometry");
                subReader.ReadToDescendant("FullName");

                string strAction = subReader.ReadElementString();
                ObjectBase objAction = Document.Find(strAction);
                if ((objAction != null) && objAction != ActionGeom.Geometry)
                {
                    ActionGeom.Geometry = objAction as IContactable;
                    this.raise_OnUpdate(ActionGeom, new LinkEventArgs(NotifyReason.LinkReferenced));

                    string navigatorString = (this as INavigatorItem).GetModelNavigatorInformation();
                    Document.raise_OnChildUpdated(this, new DocumentEventArgs(navigatorString));
                }

                subReader.ReadEndElement();

                // Property
                PropertyContact3D property = this.Property as PropertyContact3D;
                if (property != null)
                {
                    // Function is read only when the property already has one, which matches the
                    // writer emitting it only in that case.
                    if (property.Function != null)
                    {
                        subReader.ReadToNextSibling("Function");
                        property.Function.ReadTemplate(subReader);
                    }
                    subReader.ReadToNextSibling("UseNodeOnlyOption");
                    string useOnlyOpt = subReader.ReadElementString();
    
                    // The comparison ignores case, so "True" and "true" give true; any other text,
                    // including an empty string, gives false.
                    if (useOnlyOpt.ToUpper() == "TRUE")
                    {
                        property.UseNodeOnlyOption = true;
                    }
                    else
                    {
                        property.UseNodeOnlyOption = false;
                    }

                    // A CrossCheck element carries a boolean in an older layout; LoadOldVersion
                    // maps it to a PointCheck value. A PointCheck element read after it overrides
                    // that value.
                    if (subReader.IsStartElement("CrossCheck"))
                    {
                        string strCheck = subReader.ReadElementString().ToUpper();
                        bool bCheck = false;
                        if (strCheck == "TRUE")
                        {
                            bCheck = true;
                        }
                        property.PointCheck = property.LoadOldVersion(bCheck);
                    }
    
                    if (subReader.IsStartElement("PointCheck"))
                    {
                        string strPointCheck = subReader.ReadElementString();
                        // Enum.Parse throws on a name that is not a PointCheckType member. The
                        // exception propagates after finally has closed the subtree reader.
                        property.PointCheck = (Managed.DAFUL.Contact.PropertyContact3D.PointCheckType)Enum.Parse(typeof(Managed.DAFUL.Contact.PropertyContact3D.PointCheckType), strPointCheck);
                    }
                }
    
            }
            finally
            {
                subReader.Close();
                // Leading whitespace is skipped so the caller's reader lands on the next content
                // node.
                if (reader.NodeType == XmlNodeType.Whitespace)
                {
                    reader.MoveToContent();
                }
            }
        }
    
        /// <summary>
        /// Nothing is drawn when the contact is hidden, when either geometry is missing, or when a
        /// point lookup fails. Otherwise a blue solid line of weight 3 joins the two points, each
        /// end gets a crossbar with a box, and the action end also gets three chevrons. Glyph width
        /// comes from half the document icon size.
        /// </summary>
        public override void Draw(Canvas canvas)
        {
            if (Hide)
                return;
    
            if (BaseGeom == null || ActionGeom == null)
                return;
    
            canvas.Color = Color.Blue;
            canvas.LineWeight = 3;
            canvas.LineShape = Canvas.LineType.vmSolid;
    
            double size = ((Document3D)this.Document).IconSize / 2;
    
            VectorBase[] points = new VectorBase[2];
            VectorBase[] directions = new VectorBase[2];
            if (!BaseGeom.GetPointDirectionOnGeometry(ref points[0], ref directions[0]))
                return;
    
            if (!ActionGeom.GetPointDirectionOnGeometry(ref points[1], ref directions[1]))
                return;
    
            canvas.DrawPolyline(points);
    
            // dirLine is the full, unnormalized span from base point to action point, so offsets
            // along it scale with distance. dirV2 is the product of dirLine and dirV, made unit
            // length, and gives the box depth direction.
            VectorBase dirLine = points[1] - points[0];
            VectorBase dirV = dirLine.GetOrthoVector();
            VectorBase dirV2 = dirLine * dirV;
            dirV2.MakeUnitVector();
    
            VectorBase[] line = new VectorBase[2];
            VectorBase[] boxLines = new VectorBase[7];
            // Crossbar about 40% of the way from the base point. Example: with the base point at
            // the origin and the action point at (10,0,0), the crossbar sits at x=4 and the box
            // corners pulled back by dirLine/5 sit at x=2, toward the base point.
            line[0] = points[0] + (dirLine * 0.4) + (dirV * size);
            line[1] = points[0] + (dirLine * 0.4) - (dirV * size);
            // Seven points trace a closed outline: from line[1] out to two offset corners, through
            // line[0], out to the opposite corners, and back to line[1].
            boxLines[0] = line[1];
            boxLines[1] = line[1] + (dirV2 * size) - (dirLine / 5);
            boxLines[2] = line[0] + (dirV2 * size) - (dirLine / 5);
            boxLines[3] = line[0];
            boxLines[4] = line[0] - (dirV2 * size) - (dirLine / 5);
            boxLines[5] = line[1] - (dirV2 * size) - (dirLine / 5);
            boxLines[6] = line[1];
    
            canvas.DrawPolyline(line);
            canvas.DrawPolyline(boxLines);
    
            // Mirror glyph on the action side, with the sign of dirLine flipped. In the same
            // example, the crossbar sits at x=6 and the box reaches x=8, toward the action point.
            line[0] = points[1] - (dirLine * 0.4) + (dirV * size);
            line[1] = points[1] - (dirLine * 0.4) - (dirV * size);
            boxLines[0] = line[1];
            boxLines[1] = line[1] + (dirV2 * size) + (dirLine / 5);
            boxLines[2] = line[0] + (dirV2 * size) + (dirLine / 5);
            boxLines[3] = line[0];
            boxLines[4] = line[0] - (dirV2 * size) + (dirLine / 5);
            boxLines[5] = line[1] - (dirV2 * size) + (dirLine / 5);
            boxLines[6] = line[1];
    
            // (dirV * size) / 2 binds before the addition, so the three chevron tips lie at
            // +size/2, 0 and -size/2 along dirV. Their arms open toward the action point by
            // dirLine/5.
            VectorBase orgVec = points[1] - (dirLine * 0.4) + (dirV * size) / 2;
            VectorBase[] upLines = new VectorBase[3];
            upLines[1] = orgVec;
            upLines[0] = upLines[1] + (dirV2 * size) + (dirLine / 5);
            upLines[2] = upLines[1] - (dirV2 * size) + (dirLine / 5);
    
            VectorBase orgVec1 = points[1] - (dirLine * 0.4);
            VectorBase[] upLines1 = new VectorBase[3];
            upLines1[1] = orgVec1;
            upLines1[0] = upLines1[1] + (dirV2 * size) + (dirLine / 5);
            upLines1[2] = upLines1[1] - (dirV2 * size) + (dirLine / 5);
    
            VectorBase orgVec2 = points[1] - (dirLine * 0.4) - (dirV * size) / 2;
            VectorBase[] upLines2 = new VectorBase[3];
            upLines2[1] = orgVec2;
            upLines2[0] = upLines2[1] + (dirV2 * size) + (dirLine / 5);
            upLines2[2] = upLines2[1] - (dirV2 * size) + (dirLine / 5);
    
            canvas.DrawPolyline(line);
            canvas.DrawPolyline(boxLines);
            canvas.DrawPolyline(upLines);
            canvas.DrawPolyline(upLines1);
            canvas.DrawPolyline(upLines2);
        }
    
        #region Define IReferencable Interface
        public override string ReferenceType
        {
            get { return Resource.GetText("ID_MESH_SIGFTR3D"); }
        }
        #endregion
    
        /// <summary>
        /// Base Geometry
        /// </summary>
        public Managed.DAFUL.Contact.ContactGeom3D BaseGeom
        {
            // The getter casts the wrapper itself to the geometry type. The setter replaces the
            // wrapped object, and assigning null empties the slot.
            get { return (Managed.DAFUL.Contact.ContactGeom3D)m_childBaseGeom; }
            set { m_childBaseGeom.Object = value; }
        }
    
        /// <summary>
        /// Action Geometry
        /// </summary>
        public ContactGeom3DNF ActionGeom
        {
            get { return (ContactGeom3DNF)m_childActionGeom; }
            set { m_childActionGeom.Object = value; }
        }
    
        #region IContact Member
        /// <summary>
        /// The interface setter takes the underlying geometry, not a ContactGeom3D, while the
        /// getter returns the wrapper. A null value clears BaseGeom, and a value that is not
        /// IContactableRigid3D throws ArgumentException. When no wrapper geometry exists, a default
        /// one is created and initialized with the document's initial convert factor before being
        /// linked.
        /// </summary>
        ObjectBase Managed.DAFUL.Contact.IContact.BaseGeom
        {
            get { return BaseGeom; }
            set
            {
                if (value == null)
                {
                    BaseGeom = null;
                    return;
                }
    
                if (!(typeof(IContactableRigid3D).IsInstanceOfType(value)))
                    throw new ArgumentException();
    
                if (value != null)
                {
                    if (BaseGeom == null)
                    {
                        BaseGeom = new Managed.DAFUL.Contact.ContactGeom3D(Resource.GetText("ID_MESH_BaseGeometry"));
                        BaseGeom.Initialize(this.Document.InitialConvertFactor);
                    }
    
                    BaseGeom.Geometry = (IContactable)value;
                }
            }
        }
    
        /// <summary>
        /// Same contract as the base setter, except that the value must be IContactableFlex3D and
        /// the default created is a ContactGeom3DNF.
        /// </summary>
        ObjectBase Managed.DAFUL.Contact.IContact.ActionGeom
        {
            get { return ActionGeom; }
            set
            {
                if (value == null)
                {
                    ActionGeom = null;
                    return;
                }
                if (!(typeof(IContactableFlex3D).IsInstanceOfType(value)))
                    throw new ArgumentException();
    
                if (value != null)
                {
                    if (ActionGeom == null)
                    {
                        ActionGeom = new ContactGeom3DNF(Resource.GetText("ID_MESH_ActionGeometry"));
                        ActionGeom.Initialize(this.Document.InitialConvertFactor);
                    }
    
                    ActionGeom.Geometry = (IContactable)value;
                }
            }
        }
    
        Property Managed.DAFUL.Contact.IContact.Property
        {
            get { return this.Property; }
            // The as-cast means that any value other than a PropertyFTR3D is stored as null.
            set { this.Property = value as PropertyFTR3D; }
        }
        #endregion
    
        #region Implement IEntityRelation
        /// <summary>
        /// Always returns exactly two entries, the base geometry's connector first and then the
        /// action geometry's. Both geometry wrappers must be set, because their Geometry is read
        /// without a check.
        /// </summary>
        IEnumerable<ObjectBase> IEntityRelation.GetChildList()
        {
            List<ObjectBase> lstObj = new List<ObjectBase>();
            lstObj.Add(ContactHelper.GetConnectorFromGeometry(this.BaseGeom.Geometry as ObjectBase));
            lstObj.Add(ContactHelper.GetConnectorFromGeometry(this.ActionGeom.Geometry as ObjectBase));
            return lstObj;
        }
        #endregion
        #region Implement IReferencable
        void Managed.IReferencable.Instantiate(Reference reference, Canvas canvas)
        {
            Managed.IReferencableImpl.Instantiate(this, reference, canvas);
        }
    
        void Managed.IReferencable.MakeReference(LinkedList<Reference> lstRef)
        {
            // Adds exactly one ReferenceContact for this contact.
            lstRef.AddLast(new ReferenceContact(this));
        }
    
        bool Managed.IReferencable.Referencable
        {
            get { return true; }
        }
    
        bool Managed.IReferencable.Visible
        {
            get { return true; }
        }
    
        #endregion
    
        #region Implement IGapSupport
        /// <summary>
        /// Always returns two entries, action geometry first and base geometry second. An entry is
        /// null when that geometry is not an IGapTarget.
        /// </summary>
        IGapTarget[] IGapSupport.Target
        {
            get
            {
                List<IGapTarget> lst = new List<IGapTarget>();
                IGapTarget target = ActionGeom.Geometry as IGapTarget;
                lst.Add(target);
                target = BaseGeom.Geometry as IGapTarget;
                lst.Add(target);
                return lst.ToArray();
            }
        }
        #endregion
        #region Implement IPostOpenDocumentForContact
        /// <summary>
        /// Runs only for enabled contacts. Each geometry's SetFace is found either directly or
        /// through a Reference's Prototype, and it is recorded as false in the shared dictionary.
        /// An existing true entry is overwritten, so once any enabled contact marks a face set, it
        /// stays false.
        /// </summary>
        void Managed.IPostOpenDocumentForContact.ChangeForCompatibility(Dictionary<ObjectBase, bool> facesets)
        {        
            if(this.Enabled)
            {
                SetFace baseSetFace = null;
                if (BaseGeom.Geometry is SetFace)
                {
                    baseSetFace = BaseGeom.Geometry as SetFace;
                }
                else
                {
                    Managed.Reference baseRef = BaseGeom.Geometry as Managed.Reference;
                    if (baseRef != null && baseRef.Prototype is SetFace)
                    {
                        baseSetFace = baseRef.Prototype as SetFace;
                    }
                }
                if (baseSetFace != null)
                {
                    if (facesets.ContainsKey(baseSetFace))
                    {
                        facesets[baseSetFace] = false;
                    }
                    else
                    {
                        facesets.Add(baseSetFace, false);
                    }
                }
    
                SetFace actionSetFace = null;
                if (ActionGeom.Geometry is SetFace)
                {
                    actionSetFace = ActionGeom.Geometry as SetFace;
                }
                else
                {
                    Managed.Reference actionRef = ActionGeom.Geometry as Managed.Reference;
                    if (actionRef != null && actionRef.Prototype is SetFace)
                    {
                        actionSetFace = actionRef.Prototype as SetFace;
                    }
                }
                if (actionSetFace != null)
                {
                    if (facesets.ContainsKey(actionSetFace))
                    {
                        facesets[actionSetFace] = false;
                    }
                    else
                    {
                        facesets.Add(actionSetFace, false);
                    }
                }
            }
        }
        #endregion
    }
}
