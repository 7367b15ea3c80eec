/*
 * Models a three-dimensional contact between two finite-element geometries, a base and an action
 * side. FTF3D holds each side as a ContactGeom3DNF inside a Child holder; the holder only points
 * to the real contactable geometry. Initialize must run before the geometries are used: it creates
 * any missing wrapper and initializes both with the unit factor. WriteTemplateImpl and
 * ReadTemplateImpl store and restore the link by geometry full name, along with the property's
 * function and check options. The property classes give a standard contact function a default
 * stiffness scaled by the unit factor.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Drawing;
using System.Collections;

using IXRANEX.Managed;
using IXRANEX.Managed.Render;
using IXRANEX.Managed.DAFUL.Contact;
using IXRANEX.Managed.Utility;
using IXRANEX.Unit;
using VMEntityProperty;

namespace IXRANEX.Managed.DAFUL.FE.Contact
{
	/// <summary>
	/// [접촉] 기하형상 정보. 유한요소기하형상 3차원기하 정보를 갖는다.
	/// </summary>
	[Serializable]
	public class ContactGeom3DNF : ContactGeom3D
	{
		protected ContactGeom3DNF() { }
		/// <param name="strName">표시될 이름.</param>
		public ContactGeom3DNF(string strName) : base(strName) { }
		/// <summary>
		/// Always reports false, and the setter discards any value, so this geometry is never
		/// treated as a B-surface.
		/// </summary>
		public override bool IsRepresentedAsBSurface
		{
			get { return false; }
			set { }
		}
	}

	/// <summary>
	/// [접촉] 속성정보. 유한요소 FTF3D 특성을 가진다.<br></br>
	/// version 4.5
	/// </summary>
	[Serializable]
	public class PropertyFTF3D : PropertyContact3D
	{
		/// <summary>
		/// 기본생성자.
		/// </summary>
		public PropertyFTF3D() {}
		/// <param name="factor">단위계.</param>
		/// <exception cref="ArgumentException">
		/// param name=factor is null or invalid.<br></br>
		/// factor.Length == null or factor.Time == null<br></br>
		/// or <paramref name="factor"/>.Force == null
		/// </exception>
		public override void Initialize(ConvertFactor factor)
		{
			base.Initialize(factor);

			// Only a STANDARD function gets a default stiffness; other function types keep
			// whatever base.Initialize left.
			if(this.Function.Type == ContactFunction.FunctionType.STANDARD)
			{
				// The base default of 500000 is multiplied by the factor's "F/L" entry times 1000.
				// With F/L = 1 the stiffness becomes 5e8; with a null factor it stays 500000.
				double dStiffCoef = 500000;
				if(factor != null)
				{
					double dFL = factor["F/L"];
					dStiffCoef *= dFL*1000;
				}
				
				((ContactStandard)this.Function).StiffCoef = new Managed.Variable(dStiffCoef.ToString());
			}
		}
	}

	/// <summary>
	/// [접촉] 유한요소FTF3D모델. 유한요소-유한요소의 조합의 3차원 접촉이다.<br></br>
	/// Base의 유한요소 기하형상이 Action의 유한요소 기하형상에 접촉이 일어나는 형상이다.<br></br>
	/// Rigid3D와 비교하면 양면접촉이 가능하다는 점,<br></br>
	/// 매쉬에 접촉이 종속된다는 점이 다르다.<br></br>
	/// version 4.6
	/// </summary>
	[Serializable]
	public class FTF3D : DAFUL.Contact.Contact<PropertyFTF3D>, IContact, IEntityRelation, IThermalContactable, IReferencable, IGapSupport, IPostOpenDocumentForContact
	{
		/// <summary>
		/// BaseGeom and ActionGeom read and write through these holders. Every constructor creates
		/// both holders, so the properties never dereference a null holder, though the geometry
		/// inside may still be null.
		/// </summary>
		private Child<ContactGeom3DNF,Update> m_childBaseGeom = null;
		private Child<ContactGeom3DNF,Update> m_childActionGeom = null;

		/// <summary>
		/// 기본생성자.
		/// </summary>
		public FTF3D()
		{
			// Only the holders are created here, with no geometry wrappers; Initialize or the
			// IContact setters fill them in later.
			this.m_childBaseGeom = new Child<ContactGeom3DNF,Update>(this);
			this.m_childActionGeom = new Child<ContactGeom3DNF,Update>(this);
		}
		/// <param name="strName">표시될 이름.</param>
		public FTF3D(string strName) : base(strName)
		{
			this.m_childBaseGeom = new Child<ContactGeom3DNF,Update>(this);
			this.m_childActionGeom = new Child<ContactGeom3DNF,Update>(this);			
			// Wrappers are created at once with localized default names, so a named contact has
			// both sides before Initialize runs.
			this.BaseGeom = new ContactGeom3DNF(Resource.GetText("ID_MESH_BaseGeometry"));
			this.ActionGeom = new ContactGeom3DNF(Resource.GetText("ID_MESH_ActionGeometry"));
		}
		/// <param name="factor">단위계.</param>
		/// <exception cref="ArgumentException">
		/// param name=factor is null or invalid.<br></br>
		/// factor.Length == null or factor.Time == null<br></br>
		/// or <paramref name="factor"/>.Force == null
		/// </exception>
		public override void Initialize(ConvertFactor factor)
		{
			base.Initialize(factor);
			// Missing wrappers are created first, so the two Initialize calls below always have a
			// target.
			if(this.BaseGeom == null)
				this.BaseGeom = new ContactGeom3DNF(Resource.GetText("ID_MESH_BaseGeometry"));
			if(this.ActionGeom == null)
				this.ActionGeom = new ContactGeom3DNF(Resource.GetText("ID_MESH_ActionGeometry"));

			// Both sides get the same unit factor as the contact itself.
			this.BaseGeom.Initialize(factor);
			this.ActionGeom.Initialize(factor);
		
		}
		/// <summary>
		/// 지정한 이름의 객체를 자신과 Base, Action 기하형상에서 검색한다.
		/// </summary>
		/// <param name="strName">검색할 이름.</param>
		/// <returns>지정한 이름과 일치하는 <see cref="IXRANEX.Managed.ObjectBase"/>형상 객채.
		/// 이름이 지정된 객체가 없다면 null을 반환한다.</returns>
		public override ObjectBase FindLocal(string strName)
		{
			// Search order is the contact itself, then the two wrapper names, then objects inside
			// the base wrapper and then the action wrapper. The first match wins.
			ObjectBase entityRet = base.FindLocal(strName);
			if(entityRet != null)
				return entityRet;
			else if(this.BaseGeom != null && this.BaseGeom.Name.Equals(strName))
				return this.BaseGeom;
			else if(this.ActionGeom != null && this.ActionGeom.Name.Equals(strName))
				return this.ActionGeom;
			else if(this.BaseGeom != null && this.BaseGeom.Find(strName) != null)
				return this.BaseGeom.Find(strName);
			else if(this.ActionGeom != null && this.ActionGeom.Find(strName) != null)
				return this.ActionGeom.Find(strName);
			return null;
		}
		/// <summary>
		/// Navigator에 표시될 node 구성.
		/// </summary>
		/// <param name="xmlDom">Data를 구성할 XmlDocument.</param>
		/// <param name="xmlEle">검색해 들어간 자신의 XML node.(언어설정에 필요)</param>
		/// <param name="bHasChild">하부에 표시될 객체 존재 여부.</param>
		/// <returns>true : 저장된 node 이름(저장할 대 사용. true는 저장가능).<br></br>
		/// false : 기존에 저장된 이름 </returns>
		protected override bool GetModelNavigatorInformationImpl(System.Xml.XmlDocument xmlDom,System.Xml.XmlElement xmlEle,bool bHasChild)
		{
			// A contact owned by a MultiObject adds no navigator node of its own and returns
			// false.
			if(this.Owner != null)
				if(this.Owner is MultiObject)
					return false;
			// The geometry nodes are added only after the base node succeeds. Both are added with
			// bHasChild set to true.
			if(!base.GetModelNavigatorInformationImpl(xmlDom,xmlEle,bHasChild))
				return false;
			((INavigatorItem)this.BaseGeom).GetModelNavigatorInformationImpl(xmlDom,xmlEle,true);
			((INavigatorItem)this.ActionGeom).GetModelNavigatorInformationImpl(xmlDom,xmlEle,true);
			return true;
		}
		protected override void WriteTemplateImpl(System.Xml.XmlWriter writer)
		{
			// ReadTemplateImpl walks these elements in exactly this order: base contact data,
			// BaseGeometry/FullName, ActionGeometry/FullName, Function, UseNodeOnlyOption,
			// PointCheck. Reordering either side breaks reading.
			writer.WriteStartElement("FTF3D");
			base.WriteTemplateImpl(writer);
			writer.WriteStartElement("BaseGeometry");
			// The full name is what ReadTemplateImpl later resolves with Document.Find, so the
			// link survives only while that name still resolves.
			string strName = this.BaseGeom.GeometryFullName;
			writer.WriteElementString("FullName", strName);
			writer.WriteEndElement();
			writer.WriteStartElement("ActionGeometry");
			strName = this.ActionGeom.GeometryFullName;
			writer.WriteElementString("FullName", strName);
			writer.WriteEndElement();
			PropertyContact3D pp = this.Property;
			if(pp != null)
			{
				// Function is written only when present, and the reader mirrors this by reading it
				// only when its own property has a function.
				if(pp.Function != null)
					pp.Function.WriteTemplate(writer);
				// bool.ToString writes "True" or "False"; the reader compares in upper case.
				writer.WriteElementString("UseNodeOnlyOption", pp.UseNodeOnlyOption.ToString());
				writer.WriteElementString("PointCheck", pp.PointCheck.ToString());
			}
			writer.WriteEndElement();
		}
		protected override void ReadTemplateImpl(System.Xml.XmlReader reader)
		{
			reader.MoveToContent();
			// The subtree reader confines reading to this element. Closing it in the finally block
			// moves the outer reader past the element even if parsing throws.
			XmlReader subReader = reader.ReadSubtree();
			try
			{
				subReader.ReadToDescendant("FTF3D");
				// The reader expects a "Contact" element nested inside "FTF3D" for the base class
				// data.
				subReader.ReadToDescendant("Contact");
				base.ReadTemplateImpl(subReader);
				subReader.ReadToNextSibling("BaseGeometry");
				subReader.ReadToDescendant("FullName");
				string strName = subReader.ReadElementString();
				// If the name is not found, or already names the current geometry, nothing changes
				// and no events are raised.
				ObjectBase baseGeom = base.Document.Find(strName);
				if(baseGeom != null && baseGeom != this.BaseGeom.Geometry)
				{
					this.BaseGeom.Geometry = baseGeom as IContactable;
					// The update event is raised before the navigator string is rebuilt, so the
					// document notification carries the new link.
					this.raise_OnUpdate(this.BaseGeom, new Managed.LinkEventArgs(Managed.NotifyReason.Modify));
					string navigatorString = ((INavigatorItem)this).GetModelNavigatorInformation();
					base.Document.raise_OnChildUpdated(this, new Managed.DocumentEventArgs(navigatorString));
				}
				// This closes BaseGeometry so that ReadToNextSibling can reach ActionGeometry.
				subReader.ReadEndElement();
				subReader.ReadToNextSibling("ActionGeometry");
				subReader.ReadToDescendant("FullName");
				strName = subReader.ReadElementString();
				ObjectBase actionGeom = base.Document.Find(strName);
				if(actionGeom != null && actionGeom != this.ActionGeom.Geometry)
				{
					this.ActionGeom.Geometry = actionGeom as IContactable;
					this.raise_OnUpdate(this.ActionGeom, new Managed.LinkEventArgs(Managed.NotifyReason.Modify));
					string navigatorString = ((INavigatorItem)this).GetModelNavigatorInformation();
					base.Document.raise_OnChildUpdated(this, new Managed.DocumentEventArgs(navigatorString));
				}
				subReader.ReadEndElement();
				PropertyContact3D cp = this.Property;
				if(cp != null)
				{
					if(cp.Function != null)
					{
						subReader.ReadToNextSibling("Function");
						cp.Function.ReadTemplate(subReader);
					}
					
					subReader.ReadToNextSibling("UseNodeOnlyOption");
					string strCheck = subReader.ReadElementString();
					// Only "TRUE" in any letter case sets the option; any other text, including an
					// empty value, clears it.
					if(strCheck.ToUpper() == "TRUE")
						cp.UseNodeOnlyOption = true;
					else
						cp.UseNodeOnlyOption = false;
					
					// An older CrossCheck element is converted through LoadOldVersion. A
					// PointCheck element that follows overrides that result.
					if(subReader.IsStartElement("CrossCheck"))
					{
						strCheck = subReader.ReadElementString().ToUpper();
						bool bCheck = false;
						if(strCheck == "TRUE")
							bCheck = true;
						cp.PointCheck = cp.LoadOldVersion(bCheck);
					}
					
					if(subReader.IsStartElement("PointCheck"))
					{
						// Enum.Parse throws when the stored text is not a PointCheckType name.
						cp.PointCheck = (PropertyContact3D.PointCheckType)Enum.Parse(typeof(PropertyContact3D.PointCheckType),subReader.ReadElementString());
					}
				}
			}
			finally
			{
				subReader.Close();
				// After the subtree closes, the outer reader is moved off whitespace so the
				// caller's next read lands on content.
				if(reader.NodeType == XmlNodeType.Whitespace)
					reader.MoveToContent();
			}	
		}
		/// <summary>
		/// Base와 Action 기하형상 사이에 접촉 아이콘을 그린다.
		/// </summary>
		public override void Draw(Canvas canvas)
		{
			// A hidden contact, or one missing either wrapper, draws nothing.
			if(this.Hide)
				return;
			if(this.BaseGeom == null || this.ActionGeom == null)
				return;

			canvas.Color = Color.Blue;
			canvas.LineWeight = 3;
			canvas.LineShape = Canvas.LineType.Solid;
			// Half the document icon size sets the half-width of each icon.
			double dIconSize = (this.Document as Document3D).IconSize/2;
			VectorBase[] points = new VectorBase[2];
			VectorBase[] normal = new VectorBase[2];
			// If either side cannot give a point and direction, nothing is drawn, not even the
			// connecting line.
			if(!this.BaseGeom.GetPointDirectionOnGeometry(ref points[0],ref normal[0]))
				return;
			if(!this.ActionGeom.GetPointDirectionOnGeometry(ref points[1],ref normal[1]))
				return;
			// When both points coincide, the action point is pushed along the base normal by the
			// full icon size. This keeps v1 non-zero, since v1 sets the icon positions and widths.
			if(points[0] == points[1])
				points[1] += normal[0]*((this.Document as Document3D).IconSize);
			canvas.DrawPolyline(points);

			// v1 runs from the base point to the action point. d1 comes from v1.GetOrthoVector and
			// d2 is v1*d1 made unit length; these give the two sideways directions of the icon.
			VectorBase v1 = (points[1] - points[0]);
			VectorBase d1 = v1.GetOrthoVector();
			VectorBase d2 = v1*d1;
			d2.MakeUnitVector();

			VectorBase[] bound1 = new VectorBase[2];
			VectorBase[] bodyBase1 = new VectorBase[7];
			VectorBase[] bodyAct1 = new VectorBase[3];
			VectorBase[] bodyCull1 = new VectorBase[3];
			VectorBase[] bodyAlt1 = new VectorBase[3];

			// The first icon is centred 40% of the way from the base point toward the action
			// point. For points 10 units apart along v1, the centre is at 4 and each prong steps
			// back by v1/5, which is 2 units.
			bound1[0] = (points[0]+v1*0.4) + d1*dIconSize;
			bound1[1] = (points[0]+v1*0.4) - d1*dIconSize;

			// The seven points start and end at bound1[1], so the outline is closed. It runs from
			// the bar's ends back along v1/5 on both sides of d2.
			bodyBase1[0] = bound1[1];
			bodyBase1[1] = bound1[1] + d2*dIconSize - v1/5;
			bodyBase1[2] = bound1[0] + d2*dIconSize - v1/5;
			bodyBase1[3] = bound1[0];
			bodyBase1[4] = bound1[0] - d2*dIconSize - v1/5;
			bodyBase1[5] = bound1[1] - d2*dIconSize - v1/5;
			bodyBase1[6] = bound1[1];

			// Three V shapes sit at +half, zero and -half of the bar's d1 half-width, each opening
			// back toward the base point.
			bodyAct1[1] = (points[0]+v1*0.4) + (d1*dIconSize)/2;
			bodyAct1[0] = bodyAct1[1] + d2*dIconSize - v1/5;
			bodyAct1[2] = bodyAct1[1] - d2*dIconSize - v1/5;     

			bodyCull1[1] = (points[0]+v1*0.4);
			bodyCull1[0] = bodyCull1[1] + d2*dIconSize - v1/5;
			bodyCull1[2] = bodyCull1[1] - d2*dIconSize - v1/5;
           
			bodyAlt1[1] = (points[0]+v1*0.4) - (d1*dIconSize)/2;
			bodyAlt1[0] = bodyAlt1[1] + d2*dIconSize - v1/5;
			bodyAlt1[2] = bodyAlt1[1] - d2*dIconSize - v1/5;     

			canvas.DrawPolyline(bound1);
			canvas.DrawPolyline(bodyBase1);
			canvas.DrawPolyline(bodyAct1);
			canvas.DrawPolyline(bodyCull1);
			canvas.DrawPolyline(bodyAlt1);


			// The second icon reuses the arrays of the first. The first set must be drawn before
			// these assignments overwrite their points.
			// The mirrored icon sits 40% back from the action point, with prongs leaning toward
			// it.
			bound1[0] = (points[1]-v1*0.4) + d1*dIconSize;
			bound1[1] = (points[1]-v1*0.4) - d1*dIconSize;

			bodyBase1[0] = bound1[1];
			bodyBase1[1] = bound1[1] + d2*dIconSize + v1/5;
			bodyBase1[2] = bound1[0] + d2*dIconSize + v1/5;
			bodyBase1[3] = bound1[0];
			bodyBase1[4] = bound1[0] - d2*dIconSize + v1/5;
			bodyBase1[5] = bound1[1] - d2*dIconSize + v1/5;
			bodyBase1[6] = bound1[1];

			bodyAct1[1] = (points[1]-v1*0.4) + (d1*dIconSize)/2;
			bodyAct1[0] = bodyAct1[1] + d2*dIconSize + v1/5;
			bodyAct1[2] = bodyAct1[1] - d2*dIconSize + v1/5;     

			bodyCull1[1] = (points[1]-v1*0.4);
			bodyCull1[0] = bodyCull1[1] + d2*dIconSize + v1/5;
			bodyCull1[2] = bodyCull1[1] - d2*dIconSize + v1/5;
           
			bodyAlt1[1] = (points[1]-v1*0.4) - (d1*dIconSize)/2;
			bodyAlt1[0] = bodyAlt1[1] + d2*dIconSize + v1/5;
			bodyAlt1[2] = bodyAlt1[1] - d2*dIconSize + v1/5;     

			// Drawn after the overwrite above, these five polylines form the mirrored icon beside
			// the action point.
			canvas.DrawPolyline(bound1);
			canvas.DrawPolyline(bodyBase1);
			canvas.DrawPolyline(bodyAct1);
			canvas.DrawPolyline(bodyCull1);
			canvas.DrawPolyline(bodyAlt1);
			
		}		

		public override string ReferenceType
		{
			// The type label is looked up as localized text on each read.
			get { return Resource.GetText("ID_MESH_SIGFTF3D"); }
		}		
		/// <summary>
		/// 배경격자 유한요소 기하형상 정보.
		/// </summary>
		public ContactGeom3DNF BaseGeom
		{
			// The holder is converted to the wrapper it holds; this is null while no wrapper is
			// set.
			get { return (ContactGeom3DNF)m_childBaseGeom; }
			set { this.m_childBaseGeom.Object = value; }
		}
		/// <summary>
		/// 일치격자 유한요소 기하형상 정보.
		/// </summary>
		public ContactGeom3DNF ActionGeom
		{
			get { return (ContactGeom3DNF)m_childActionGeom; }
			set { this.m_childActionGeom.Object = value; }
		}

		#region IContact Members

		/// <summary>
		/// Setting null removes the wrapper itself, not only its geometry. Any object that is not
		/// IContactableFlex3D throws ArgumentException. Otherwise a missing wrapper is created and
		/// initialized with the document's initial unit factor before the geometry is linked.
		/// </summary>
		ObjectBase IContact.BaseGeom
		{
			get { return this.BaseGeom; }
			set 
			{
				if(value == null)
				{
					this.BaseGeom = null;
					return;
				}
				
				if(!typeof(IContactableFlex3D).IsInstanceOfType(value))
					throw new System.ArgumentException();
				
				if(value != null)
				{
					if(this.BaseGeom == null)
					{
						this.BaseGeom = new ContactGeom3DNF(Resource.GetText("ID_MESH_BaseGeometry"));
						this.BaseGeom.Initialize(this.Document.InitialConvertFactor);
					}
					this.BaseGeom.Geometry = value as IContactable;
				}
			}
		}
		/// <summary>
		/// Same rules as the base side: null removes the wrapper, a non-flexible geometry throws,
		/// and a missing wrapper is created and initialized first.
		/// </summary>
		ObjectBase IContact.ActionGeom
		{
			get { return this.ActionGeom; }
			set 
			{
				if(value == null)
				{
					this.ActionGeom = null;
					return;
				}
				
				if(!typeof(IContactableFlex3D).IsInstanceOfType(value))
					throw new System.ArgumentException();
				
				if(value != null)
				{
					if(this.ActionGeom == null)
					{
						this.ActionGeom = new ContactGeom3DNF(Resource.GetText("ID_MESH_ActionGeometry"));
						this.ActionGeom.Initialize(this.Document.InitialConvertFactor);
					}
					this.ActionGeom.Geometry = value as IContactable;
				}
			}
		}
		Property IContact.Property
		{
			get { return this.Property; }
			// A Property that is not PropertyFTF3D is stored as null through the as cast.
			set { this.Property = value as PropertyFTF3D; }
		}


		#endregion

		#region IEntityRelation Members

		/// <summary>
		/// <see cref="IEntityRelation"/>의 구현.
		/// </summary>
		IEnumerable<ObjectBase> IEntityRelation.GetChildList()
		{
			// The list always has two entries, the base side's connector first and the action
			// side's second.
			List<ObjectBase> list = new List<ObjectBase>()
			{
				DAFUL.Contact.ContactHelper.GetConnectorFromGeometry(BaseGeom.Geometry as ObjectBase),
				DAFUL.Contact.ContactHelper.GetConnectorFromGeometry(ActionGeom.Geometry as ObjectBase),
			};

			return list;
		}

		#endregion

		#region IReferencable Members

		/// <summary>
		/// <see cref="IXRANEX.Managed.IReferencable.Instantiate"/>의 구현.
		/// </summary>
		void IReferencable.Instantiate(Reference reference, Canvas canvas)
		{
			// Instantiation is delegated to the shared IReferencableImpl helper.
			IReferencableImpl.Instantiate(this, reference, canvas);
		}

		/// <summary>
		/// <see cref="IXRANEX.Managed.IReferencable.MakeReference"/>의 구현.
		/// </summary>
		void IReferencable.MakeReference(LinkedList<Reference> lstRef)
		{
			// Each call adds exactly one ReferenceContact for this contact.
			lstRef.AddLast(new ReferenceContact(this));
			return;
		}

		/// <summary>
		/// <see cref="IXRANEX.Managed.IReferencable.Referencable"/>의 구현.
		/// </summary>
		bool IReferencable.Referencable
		{
			// This contact is always referencable and always visible.
			get { return true; }
		}

		/// <summary>
		/// <see cref="IXRANEX.Managed.IReferencable.Visible"/>의 구현.
		/// </summary>
		bool IReferencable.Visible
		{
			get { return true; }
		}
		#endregion

		#region IGapSupport Members

		IGapTarget[] IGapSupport.Target
		{ 
			get 
			{
				// The action target is added before the base target. An entry is null when its
				// geometry is not an IGapTarget.
				List<IGapTarget> list = new List<IGapTarget>();
				IGapTarget target = this.ActionGeom.Geometry as IGapTarget;
				list.Add(target);
				target = this.BaseGeom.Geometry as IGapTarget;
				list.Add(target);
				return list.ToArray();
			}
		}
		
		#endregion

		#region IPostOpenDocumentForContact Members

		void IPostOpenDocumentForContact.ChangeForCompatibility(Dictionary<ObjectBase, bool> facesets)
		{
			// A disabled contact leaves the dictionary untouched.
			if (this.Enabled == false)
				return;

			SetFace sfBaseGeom = null;

			// A face set is taken either directly or as the prototype of a Reference; any other
			// geometry adds no entry.
			if (this.BaseGeom.Geometry is SetFace)
				sfBaseGeom = this.BaseGeom.Geometry as SetFace;
			else
			{
				Reference reference = this.BaseGeom.Geometry as Reference;
				if (reference != null && reference.Prototype is SetFace)
					sfBaseGeom = reference.Prototype as SetFace;
			}

			if (sfBaseGeom != null)
			{
				// The entry is forced to false, replacing any earlier true value, or added when
				// absent.
				if (facesets.ContainsKey(sfBaseGeom))
					facesets[sfBaseGeom] = false;
				else
					facesets.Add(sfBaseGeom, false);
			}

			SetFace sfActiongeom = null;

			// The action side follows the same lookup and marking as the base side.
			if (this.ActionGeom.Geometry is SetFace)
				sfActiongeom = this.ActionGeom.Geometry as SetFace;
			else
			{
				Reference reference = this.ActionGeom.Geometry as Reference;
				if (reference != null && reference.Prototype is SetFace)
					sfActiongeom = reference.Prototype as SetFace;
			}

			if (sfActiongeom != null)
			{
				if (facesets.ContainsKey(sfActiongeom))
					facesets[sfActiongeom] = false;
				else
					facesets.Add(sfActiongeom, false);
			}
		}

		#endregion
	}
	/// <summary>
	/// 속성정보. 유한요소 FTR3D 특성을 가진다.
	/// </summary>
	[Serializable]
	public class PropertyFTR3D : PropertyContact3D
	{
		/// <summary>
		/// 기본생성자.
		/// </summary>
		public PropertyFTR3D() {}
		/// <param name="factor">단위계.</param>
		/// <exception cref="ArgumentException">
		/// param name=factor is null or invalid.<br></br>
		/// factor.Length == null or factor.Time == null<br></br>
		/// or <paramref name="factor"/>.Force == null
		/// </exception>
		public override void Initialize(ConvertFactor factor)
		{
			base.Initialize(factor);

			// Uses the same default stiffness as PropertyFTF3D: 500000 times F/L times 1000 for a
			// STANDARD function.
			if(this.Function.Type == ContactFunction.FunctionType.STANDARD)
			{
				double dStiffCoef = 500000;
				if(factor != null)
				{
					double dFL = factor["F/L"];
					dStiffCoef *= dFL*1000;
				}
				
				((ContactStandard)this.Function).StiffCoef = new Managed.Variable(dStiffCoef.ToString());
			}
			// Unlike PropertyFTF3D, this property always turns on UseNodeOnlyOption after base
			// initialization, whatever the function type.
			this.UseNodeOnlyOption = true;
		}
	}
}
