/*
 * Models a tie contact between two contact geometries, a base and an action side, each held in a
 * Child wrapper owned by this object. Initialize creates either geometry when it is missing, then
 * initializes both with the same conversion factor. The XML template is written and read in one
 * fixed order: the base contact data, then the base geometry name, the action geometry name and
 * the UseGap flag. ReplaceEntity copies the links and settings onto a Flexible Tie, destroys this
 * object and adds the new one to the document. Draw renders a line between points on the two
 * geometries with a symbol near each end.
 */
using System;
using System.Collections.Generic;
using IXRANEX.Managed.Utility;
using System.Drawing;
using IXRANEX.Managed.Render;
using System.Xml;

namespace IXRANEX.Managed.DAFUL.FE.Contact
{
	/// <summary>
	/// Tie implementation
	/// </summary>
	[Serializable]
	[Obsolete]
	public class Tie : IXRANEX.Managed.DAFUL.Contact.Contact<PropertyTie>, IXRANEX.Managed.DAFUL.Contact.IContact, IEntityRelation, IGenerable
	{
		/// <summary>
		/// Returns true unconditionally, so IGenerable consumers may call ReplaceEntity on any Tie.
		/// </summary>
		bool IGenerable.Generable
		{
			get { return true; }
		}

		/// <summary>
		/// Assigns no geometries; Initialize creates them later if BaseGeom or ActionGeom reads
		/// null.
		/// </summary>
		public Tie()
		{
			m_childBaseGeom = new Child<ContactGeom3DNF, Update>(this);
			m_childActionGeom = new Child<ContactGeom3DNF, Update>(this);
			m_bUseGap = false;
		}
		/// <summary>
		/// The wrappers must exist before the geometry assignments below, because the BaseGeom and
		/// ActionGeom setters write through m_childBaseGeom and m_childActionGeom and would hit a
		/// null field otherwise.
		/// </summary>
		public Tie(string strName)
			: base(strName)
		{
			m_childBaseGeom = new Child<ContactGeom3DNF, Update>(this);
			m_childActionGeom = new Child<ContactGeom3DNF, Update>(this);

			BaseGeom = new ContactGeom3DNF(Resource.GetText("ID_MESH_BaseGeometry"));
			ActionGeom = new ContactGeom3DNF(Resource.GetText("ID_MESH_ActionGeometry"));
			m_bUseGap = false;
		}
		public override void Initialize(IXRANEX.Unit.ConvertFactor factor)
		{
			base.Initialize(factor);

			if (BaseGeom == null)
			{
				BaseGeom = new ContactGeom3DNF(Resource.GetText("ID_MESH_BaseGeometry"));
			}
			if (ActionGeom == null)
			{
				ActionGeom = new ContactGeom3DNF(Resource.GetText("ID_MESH_ActionGeometry"));
			}

			BaseGeom.Initialize(factor);
			ActionGeom.Initialize(factor);
		}
		/// <summary>
		/// Search order: the base lookup first, then the names of the two geometries, then objects
		/// inside base and then inside action, so a base match wins when both sides hold the name.
		/// </summary>
		public override ObjectBase FindLocal(string strName)
		{
			ObjectBase ret = base.FindLocal(strName);

			if (ret != null)
				return ret;

			if (BaseGeom != null && BaseGeom.Name.Equals(strName))
				return BaseGeom;
			if (ActionGeom != null && ActionGeom.Name.Equals(strName))
				return ActionGeom;
			if (BaseGeom != null && BaseGeom.Find(strName) != null)
				return BaseGeom.Find(strName);
			if (ActionGeom != null && ActionGeom.Find(strName) != null)
				return ActionGeom.Find(strName);

			return null;
		}
		/// <summary>
		/// Produces Tie, then the base content, then BaseGeometry/FullName, ActionGeometry/FullName
		/// and UseGap/Value, for example Value "False"; bool.ToString gives "True" or "False",
		/// which Boolean.Parse in ReadTemplateImpl reads back.
		/// </summary>
		protected override void WriteTemplateImpl(XmlWriter writer)
		{
			writer.WriteStartElement("Tie");
			base.WriteTemplateImpl(writer);

			writer.WriteStartElement("BaseGeometry");
			// BaseGeom and ActionGeom must be non-null here, as after the named constructor or
			// Initialize.
			string FullName = BaseGeom.GeometryFullName;
			writer.WriteElementString("FullName", FullName);
			writer.WriteEndElement();

			writer.WriteStartElement("ActionGeometry");
			string aFullName = ActionGeom.GeometryFullName;
			writer.WriteElementString("FullName", aFullName);
			writer.WriteEndElement();
			//<UseGap>
			writer.WriteStartElement("UseGap");
			writer.WriteElementString("Value", UseGap.ToString());
			writer.WriteEndElement();
			//</UseGap>
			writer.WriteEndElement();//Tie
		}
		/// <summary>
		/// Reads through a subtree reader so the outer reader is not carried past the Tie element;
		/// steps must follow the order WriteTemplateImpl writes.
		/// </summary>
		protected override void ReadTemplateImpl(XmlReader reader)
		{
			reader.MoveToContent();
			XmlReader subReader = reader.ReadSubtree();
			try
			{
				subReader.ReadToDescendant("Tie");
				// Positions on the Contact element before the base class reads its own part.
				subReader.ReadToDescendant("Contact");

				base.ReadTemplateImpl(subReader);

				subReader.ReadToNextSibling("BaseGeometry");
				subReader.ReadToDescendant("FullName");

				string BaseGeomFullName = subReader.ReadElementString();
				// The stored full name is resolved against the document; if nothing is found the
				// current geometry link is kept unchanged.
				ObjectBase BaseGeomObject = this.Document.Find(BaseGeomFullName);


				// The link is reassigned, and an update with reason LinkLost raised, only when the
				// found object differs from the current geometry.
				if (BaseGeomObject != null && BaseGeomObject != BaseGeom.Geometry)
				{
					BaseGeom.Geometry = BaseGeomObject as IContactable;
					raise_OnUpdate(BaseGeom, new LinkEventArgs(NotifyReason.LinkLost));
				}
				// Consumes the BaseGeometry end tag so the next sibling search starts after it.
				subReader.ReadEndElement();
				subReader.ReadToNextSibling("ActionGeometry");
				subReader.ReadToDescendant("FullName");

				string ActionGeomFullName = subReader.ReadElementString();
				ObjectBase ActionGeomObject = this.Document.Find(ActionGeomFullName);

				if (ActionGeomObject != null && ActionGeomObject != ActionGeom.Geometry)
				{
					ActionGeom.Geometry = ActionGeomObject as IContactable;
					raise_OnUpdate(ActionGeom, new LinkEventArgs(NotifyReason.LinkLost));
				}
				subReader.ReadEndElement();

				subReader.ReadToNextSibling("UseGap");
				subReader.ReadToDescendant("Value");
				string useGap = subReader.ReadElementString();
				// Boolean.Parse accepts "True" or "False" in any case and throws FormatException
				// otherwise; the finally block still closes the subtree reader.
				this.UseGap = Boolean.Parse(useGap);
			}
			finally
			{
				// Closing the subtree reader leaves the outer reader on the end element of that
				// subtree.
				subReader.Close();

				// Workaround: Its malforming XML...
				if (reader.NodeType == XmlNodeType.Whitespace)
				{
					reader.MoveToContent();
				}
			}
		}

		/// <summary>
		/// Expects generableNew to be a Flexible Tie. It is initialized first so its BaseGeom and
		/// ActionGeom exist before the geometry links are copied onto them.
		/// </summary>
		void IGenerable.ReplaceEntity(Document doc, IGenerable generableNew)
		{
			IXRANEX.Managed.DAFUL.Flexible.Contact.Tie aGenerableNew = generableNew as IXRANEX.Managed.DAFUL.Flexible.Contact.Tie;
			aGenerableNew.Initialize(doc.InitialConvertFactor);
			// Links, property values, Enabled and Comment are all copied while this object still
			// holds them, before DestroyObject below.
			aGenerableNew.BaseGeom.Geometry = this.BaseGeom.Geometry;
			aGenerableNew.ActionGeom.Geometry = this.ActionGeom.Geometry;

			IXRANEX.Managed.DAFUL.Flexible.Contact.PropertyTie aProperty =  aGenerableNew.Property;
			aProperty.UseGap = this.UseGap;
			aProperty.UseSlidingTie = this.Property.UseSlidingTie;
			aGenerableNew.Enabled = this.Enabled;
			aGenerableNew.Comment = this.Comment;

			this.DestroyObject();

			aGenerableNew.Name = this.Name;
			aGenerableNew.ReDraw();
			doc.Add(aGenerableNew);
		}


		/// <summary>
		/// Draws nothing if hidden, if either geometry is null or if either point lookup fails. r
		/// is half the document icon size, for example IconSize 10 gives r = 5.
		/// </summary>
		public override void Draw(Canvas canvas)
		{
			if (this.Hide) return;

			if (this.BaseGeom == null || this.ActionGeom == null)
				return;

			canvas.Color = Color.Blue;
			canvas.LineWeight = 3;
			canvas.LineShape = Canvas.LineType.Solid;

			double r = (double)(this.Document as Document3D).IconSize / 2;

			VectorBase vCM1 = new Vector();
			VectorBase vCM1_Normal = new Vector();
			VectorBase vCM2 = new Vector();
			VectorBase vCM2_Normal = new Vector();


			if (!BaseGeom.GetPointDirectionOnGeometry(ref vCM1, ref vCM1_Normal))
				return;
			if (!ActionGeom.GetPointDirectionOnGeometry(ref vCM2, ref vCM2_Normal))
				return;

			// Coincident points would make CMvec zero, so the action point is pushed along its
			// normal by a full icon size.
			if (vCM1 == vCM2)
			{
				Document3D aDocument = this.Document as Document3D;
				vCM2 = vCM2 + (vCM2_Normal * aDocument.IconSize);
			}
				

			canvas.DrawPolyline(new VectorBase[2] { vCM1, vCM2 });


			// CMvec runs from the base point to the action point; CM_par_Vec is CMvec combined
			// with its orthogonal vector and made unit length, so the symbol width along it is set
			// by r alone.
			VectorBase CMvec = vCM2 - vCM1;
			VectorBase CM_ort_Vec = CMvec.GetOrthoVector();
			VectorBase CM_par_Vec = CMvec * CM_ort_Vec;

			CM_par_Vec.MakeUnitVector();

			Vector[] seg_0 = new Vector[2];
			Vector[] seg_1 = new Vector[7];
			Vector[] seg_2 = new Vector[3];
			Vector[] seg_3 = new Vector[3];
			Vector[] seg_4 = new Vector[3];

			// Symbol at 40% of the way from vCM1: seg_0 is a bar across CM_ort_Vec, seg_1 a closed
			// outline, and seg_2 to seg_4 are three chevrons at offsets +r/2, 0 and -r/2. Every
			// arm is moved back by CMvec/5; with CMvec length 10, the symbol centre sits 4 units
			// from vCM1 and its arms reach back 2 units.
			seg_0[0] = vCM1 + (CMvec * 0.4) + (CM_ort_Vec * r);
			seg_0[1] = vCM1 + (CMvec * 0.4) - (CM_ort_Vec * r);
			seg_1[0] = seg_0[1];
			seg_1[1] = seg_1[0] + (CM_par_Vec * r) - CMvec / 5;
			seg_1[2] = seg_0[0] + (CM_par_Vec * r) - CMvec / 5;
			seg_1[3] = seg_0[0];
			seg_1[4] = seg_0[0] - (CM_par_Vec * r) - CMvec / 5;
			seg_1[5] = seg_0[1] - (CM_par_Vec * r) - CMvec / 5;
			seg_1[6] = seg_0[1];

			seg_2[1] = vCM1 + (CMvec * 0.4) + (CM_ort_Vec * r) / 2;
			seg_2[0] = seg_2[1] + (CM_par_Vec * r) - CMvec / 5;
			seg_2[2] = seg_2[1] - (CM_par_Vec * r) - CMvec / 5;

			seg_3[1] = vCM1 + (CMvec * 0.4);
			seg_3[0] = seg_3[1] + (CM_par_Vec * r) - CMvec / 5;
			seg_3[2] = seg_3[1] - (CM_par_Vec * r) - CMvec / 5;

			seg_4[1] = vCM1 + (CMvec * 0.4) - (CM_ort_Vec * r) / 2;
			seg_4[0] = seg_4[1] + (CM_par_Vec * r) - CMvec / 5;
			seg_4[2] = seg_4[1] - (CM_par_Vec * r) - CMvec / 5;

			canvas.DrawPolyline(seg_0);
			canvas.DrawPolyline(seg_1);
			canvas.DrawPolyline(seg_2);
			canvas.DrawPolyline(seg_3);
			canvas.DrawPolyline(seg_4);

			// The same arrays are reused for the second symbol, centred 40% back from vCM2; the
			// arms again move by -CMvec/5.
			seg_0[0] = vCM2 - (CMvec * 0.4) + (CM_ort_Vec * r);
			seg_0[1] = vCM2 - (CMvec * 0.4) - (CM_ort_Vec * r);
			seg_1[0] = seg_0[1];
			seg_1[1] = seg_1[0] + (CM_par_Vec * r) - CMvec / 5;
			seg_1[2] = seg_0[0] + (CM_par_Vec * r) - CMvec / 5;
			seg_1[3] = seg_0[0];
			seg_1[4] = seg_0[0] - (CM_par_Vec * r) - CMvec / 5;
			seg_1[5] = seg_0[1] - (CM_par_Vec * r) - CMvec / 5;
			seg_1[6] = seg_0[1];

			seg_2[1] = vCM2 - (CMvec * 0.4) + (CM_ort_Vec * r) / 2;
			seg_2[0] = seg_2[1] + (CM_par_Vec * r) - CMvec / 5;
			seg_2[2] = seg_2[1] - (CM_par_Vec * r) - CMvec / 5;

			seg_3[1] = vCM2 - (CMvec * 0.4);
			seg_3[0] = seg_3[1] + (CM_par_Vec * r) - CMvec / 5;
			seg_3[2] = seg_3[1] - (CM_par_Vec * r) - CMvec / 5;

			seg_4[1] = vCM2 - (CMvec * 0.4) - (CM_ort_Vec * r) / 2;
			seg_4[0] = seg_4[1] + (CM_par_Vec * r) - CMvec / 5;
			seg_4[2] = seg_4[1] - (CM_par_Vec * r) - CMvec / 5;


			canvas.DrawPolyline(seg_0);
			canvas.DrawPolyline(seg_1);
			canvas.DrawPolyline(seg_2);
			canvas.DrawPolyline(seg_3);
			canvas.DrawPolyline(seg_4);
		}

		public override string ReferenceType
		{
			get
			{
				return Resource.GetText("ID_MESH_SIGTIE");
			}
		}

		#region IEntityRelation
		/// <summary>
		/// Returns the connectors found for both geometries' targets; BaseGeom and ActionGeom must
		/// be non-null.
		/// </summary>
		IEnumerable<ObjectBase> IEntityRelation.GetChildList()
		{
			return new List<ObjectBase>
			{
                IXRANEX.Managed.DAFUL.Contact.ContactHelper.GetConnectorFromGeometry(this.BaseGeom.Geometry as ObjectBase),
				IXRANEX.Managed.DAFUL.Contact.ContactHelper.GetConnectorFromGeometry(this.ActionGeom.Geometry as ObjectBase),
            };
		}
        #endregion

        #region Contact<IContactable3DNF, PropertyTie>
        /// <summary>
        /// The wrappers own the two geometries; the getters below cast the wrapper itself to
        /// ContactGeom3DNF.
        /// </summary>
        private Child<ContactGeom3DNF, Update> m_childBaseGeom;
		private Child<ContactGeom3DNF, Update> m_childActionGeom;
		public ContactGeom3DNF BaseGeom
		{
			get { return (ContactGeom3DNF)m_childBaseGeom; }
			set
			{
				m_childBaseGeom.Object = value;
			}
		}
		public ContactGeom3DNF ActionGeom
		{
			get { return (ContactGeom3DNF)m_childActionGeom; }
			set
			{
				m_childActionGeom.Object = value;
			}
		}
		/// <summary>
		/// False after both constructors; it is saved in the template and copied to
		/// PropertyTie.UseGap by ReplaceEntity.
		/// </summary>
		private bool m_bUseGap;
		public bool UseGap
		{
			get { return m_bUseGap; }
			set { m_bUseGap = value; }
		}

		#endregion
        #region IContact
        /// <summary>
        /// Null clears the base geometry. Any value that is not an IContactableFlex3D throws
        /// ArgumentException. Otherwise a base geometry is created and initialized with the
        /// document factor if missing, then linked to the value.
        /// </summary>
        IXRANEX.Managed.ObjectBase IXRANEX.Managed.DAFUL.Contact.IContact.BaseGeom
        {
            get { return BaseGeom; }
            set
            {
                if (value == null)
                {
                    BaseGeom = null;
                }
                else
                {
                    if (!(typeof(IXRANEX.Managed.DAFUL.IContactableFlex3D).IsInstanceOfType(value)))
                    {
                        throw new System.ArgumentException();
                    }

                    if (value != null)
                    {
                        if (BaseGeom == null)
                        {
                            this.BaseGeom = new IXRANEX.Managed.DAFUL.FE.Contact.ContactGeom3DNF(IXRANEX.Managed.Utility.Resource.GetText("ID_MESH_BaseGeometry"));
                            this.BaseGeom.Initialize(this.Document.InitialConvertFactor);
                        }
                        this.BaseGeom.Geometry = value as IXRANEX.Managed.DAFUL.IContactable;
                    }
                }
            }
        }
        /// <summary>
        /// Same rules as the base side: null clears, a value that is not an IContactableFlex3D
        /// throws, and the action geometry is created on demand before linking.
        /// </summary>
        IXRANEX.Managed.ObjectBase IXRANEX.Managed.DAFUL.Contact.IContact.ActionGeom
        {
            get
            {
                return ActionGeom;
            }
            set
            {
                if (value == null)
                {
                    ActionGeom = null;
                }
                else
                {


                    if (!(typeof(IXRANEX.Managed.DAFUL.IContactableFlex3D).IsInstanceOfType(value)))
                    {
                        throw new System.ArgumentException();
                    }
                    if (value != null)
                    {
                        if (ActionGeom == null)
                        {
                            ActionGeom = new IXRANEX.Managed.DAFUL.FE.Contact.ContactGeom3DNF(IXRANEX.Managed.Utility.Resource.GetText("ID_MESH_ActionGeometry"));
                            ActionGeom.Initialize(this.Document.InitialConvertFactor);
                        }
                        ActionGeom.Geometry = value as IXRANEX.Managed.DAFUL.IContactable;
                    }
                }
            }
        }
		/// <summary>
		/// The setter converts with as, so any Property that is not a PropertyTie is stored as
		/// null.
		/// </summary>
		IXRANEX.Managed.Property IXRANEX.Managed.DAFUL.Contact.IContact.Property
		{
			get { return this.Property; }
			set { this.Property = value as PropertyTie; }
		}
		#endregion

	}
}
