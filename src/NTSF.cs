/*
 * Defines a contact whose base geometry, action geometry and four friction-related scalar values
 * are each held in an owned Child wrapper. Properties read the wrapped object and write it through
 * Object. Initialize must run before drawing or navigator output: it fills any missing member with
 * a default and initializes both geometries. The constructors leave ActionGeom unset, and the
 * parameterless one leaves BaseGeom unset too. FindLocal resolves names through the base class,
 * then through the two geometries and their contents, and Draw connects a point on each geometry
 * and adds a pair of symbols between them.
 */
using System;
using System.Xml;
using IXRANEX.Unit;
using IXRANEX.Managed;
using IXRANEX.Managed.Render;
using IXRANEX.Managed.Utility;
using IXRANEX.Managed.DAFUL.Contact;

namespace IXRANEX.Managed.DAFUL.FE.Contact
{
    /// <summary>
    /// A contact with PropertyNTSF as its property type; all of its own state lives in the six
    /// Child fields declared at the end of the class.
    /// </summary>
    [Serializable]
    public class NTSF: Contact<PropertyNTSF>
    {
        /// <summary>
        /// Used when no name is given; it creates the six wrappers empty, so every member reads as
        /// unset until it is assigned or until Initialize supplies defaults.
        /// </summary>
        public NTSF ( )
        {
            m_childBaseGeom = new Child<ContactGeom3D, Update> ( this );
            m_childActionGeom = new Child<ContactGeom3DNF, Update> ( this );
            m_staFriCoef = new Child<Variable, Update> ( this );
            m_dynFriCoef = new Child<Variable, Update> ( this );
            m_sticVel = new Child<Variable, Update> ( this );
            m_dynThreshold = new Child<Variable, Update> ( this );
        }

        /// <summary>
        /// Besides the wrappers, the named constructor creates a base geometry named from a
        /// resource text, but leaves ActionGeom for Initialize to create.
        /// </summary>
        public NTSF ( string strName )
        : base ( strName )
        {
            m_childBaseGeom = new Child<ContactGeom3D, Update> ( this );
            m_childActionGeom = new Child<ContactGeom3DNF, Update> ( this );

            // The wrappers must already exist before this assignment, since the BaseGeom setter
            // writes into m_childBaseGeom.Object.
            BaseGeom = new ContactGeom3D ( Resource.GetText("ID_MESH_BaseGeometry") );

            m_staFriCoef = new Child<Variable, Update> ( this );
            m_dynFriCoef = new Child<Variable, Update> ( this );
            m_sticVel = new Child<Variable, Update> ( this );
            m_dynThreshold = new Child<Variable, Update> ( this );
        }

        /// <summary>
        /// Base initialization runs first, then each unset member gets a default, so this also
        /// completes an object built by the parameterless constructor. Both geometries are
        /// initialized whether or not they were just created.
        /// </summary>
        public override void Initialize(ConvertFactor factor)
        {
            base.Initialize(factor);
            if (this.BaseGeom == null)
            {
                this.BaseGeom = new ContactGeom3D(Resource.GetText("ID_MESH_BaseGeometry"));
            }
            this.BaseGeom.Initialize(factor);
            if (this.ActionGeom == null)
            {
                this.ActionGeom = new ContactGeom3DNF(Resource.GetText("ID_MESH_ActionGeometry"));
            }
            this.ActionGeom.Initialize(factor);
            // Both friction coefficients default to the expression "0.0".
            if (this.StaticFrictionCoefficient == null)
            {
                this.StaticFrictionCoefficient = new Variable("0.0");
            }
            if (this.DynamicFrictionCoefficient == null)
            {
                this.DynamicFrictionCoefficient = new Variable("0.0");
            }
            // Velocity defaults scale with factor.Velocity. With Velocity 1000, stiction velocity
            // is 1e-3*1000*100 = 100 and the dynamic threshold below is 150, so the threshold
            // stays at 1.5 times the stiction velocity. Without a factor, both become "0.0".
            if (this.StictionVelocity == null)
            {
                this.StictionVelocity = new Variable( (factor!=null)?(1e-3 * factor.Velocity * 100.0).ToString():"0.0");
            }
            if (this.DynamicThreshold == null)
            {
                this.DynamicThreshold = new Variable((factor != null) ? (1e-3 * factor.Velocity * 150.0).ToString() : "0.0");
            }
        }
        /// <summary>
        /// The search order matters: base-class matches win, then a geometry whose own name
        /// matches, then anything found inside BaseGeom before anything inside ActionGeom. Null
        /// geometries are skipped, and no match returns null.
        /// </summary>
        public override ObjectBase FindLocal ( string strName )
        {
            ObjectBase objFound = base.FindLocal ( strName );

            if ( objFound != null )
            {
                return objFound;
            }
            else if ( this.BaseGeom != null && this.BaseGeom.Name.Equals ( strName ) == true )
            {
                return this.BaseGeom;
            }
            else if ( this.ActionGeom != null && this.ActionGeom.Name.Equals ( strName ) == true )
            {
                return this.ActionGeom;
            }
            else if ( this.BaseGeom != null && this.BaseGeom.Find ( strName ) != null )
            {
                // Find runs a second time here to return the object that the condition located.
                return this.BaseGeom.Find ( strName );
            }
            else if ( this.ActionGeom != null && this.ActionGeom.Find ( strName ) != null )
            {
                return this.ActionGeom.Find ( strName );
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Stops with false if the base entry fails. Otherwise it appends both geometries' entries
        /// under the same element with bHasChild set and reports success; both geometries must be
        /// non-null by this point.
        /// </summary>
        protected override bool GetModelNavigatorInformationImpl ( XmlDocument xmlDom, XmlElement xmlEle, bool bHasChild )
        {
            if ( base.GetModelNavigatorInformationImpl ( xmlDom, xmlEle, bHasChild ) == false ) return false;
            
            ( (INavigatorItem)this.BaseGeom ).GetModelNavigatorInformationImpl ( xmlDom, xmlEle, true );
            ( (INavigatorItem)this.ActionGeom ).GetModelNavigatorInformationImpl ( xmlDom, xmlEle, true );
            return true;
        }

        /// <summary>
        /// Nothing is drawn when hidden or when either geometry cannot supply a point and
        /// direction, but the pen settings are applied before those checks run.
        /// </summary>
        public override void Draw(Canvas canvas)
        {
            if (Hide == true)
                return;

            canvas.Color = System.Drawing.Color.Blue;
            canvas.LineWeight = 3.0;
            canvas.LineShape = Canvas.LineType.Solid;
            
            // Half the icon size sets the symbol scale r; Document must be a Document3D here.
            double r = (Document as Document3D).IconSize / 2.0;

            VectorBase[] pts = new VectorBase[2];
            VectorBase[] dirs = new VectorBase[2];

            if (false == BaseGeom.GetPointDirectionOnGeometry(ref pts[0], ref dirs[0]))
                return;

            if (false == ActionGeom.GetPointDirectionOnGeometry(ref pts[1], ref dirs[1]))
                return;

            // When both points coincide, the action point is moved one icon size along the base
            // direction. Otherwise dirLine would be zero and the symbol frame below would collapse.
            if (pts[0] == pts[1])
            {
                Document3D doc = Document as Document3D;

                pts[1] += dirs[0] * doc.IconSize;
            }

            // Connecting line from the base point to the action point, which may have been shifted
            // above.
            canvas.DrawPolyline(pts);

            VectorBase dirLine, dirV, dirV2;
            // Symbol frame: dirLine runs from base to action point, dirV is orthogonal to it, and
            // dirV2 is their product normalized to unit length. dirV2 is only a valid unit
            // vector when dirLine is not zero.
            dirLine = pts[1] - pts[0];
            dirV = dirLine.GetOrthoVector();
            dirV2 = dirLine * dirV;
            dirV2.MakeUnitVector();

            VectorBase[][] line;
            VectorBase[][] line1;
            VectorBase[][] line2;
            VectorBase[][] line3;
            VectorBase[][] line4;

            // Only element [0] of each jagged array is filled and drawn, and each one is rebuilt
            // for the second symbol.
            line = new VectorBase[2][];
            line1 = new VectorBase[7][];
            line2 = new VectorBase[3][];
            line3 = new VectorBase[3][];
            line4 = new VectorBase[3][];

            // Cross bar placed 40% of the way from the base point to the action point, running
            // from +r*dirV to -r*dirV. Example: base (0,0,0), action (10,0,0) and IconSize 2 give
            // r = 1 and a bar centred at (4,0,0). Here dirLine/5 = (2,0,0), which pulls the offset
            // points of the following strokes back to x = 2.
            line[0] = new VectorBase[] { pts[0] + (dirLine*0.4) + (dirV*r), pts[0] + (dirLine*0.4) - (dirV*r) };
            // Closed loop through both bar ends and their offsets of ±dirV2*r, each pulled back
            // by a fifth of the span toward the base point. The last point repeats the first to
            // close the loop.
            line1[0] = new VectorBase[] { line[0][1], line[0][1] + (dirV2*r) - (dirLine/5), line[0][0] + (dirV2*r) - (dirLine/5), line[0][0], line[0][0] - (dirV2*r) - (dirLine/5), line[0][1] - (dirV2*r) - (dirLine/5), line[0][1] };
            // The middle points of these three strokes sit at +r/2, 0 and -r/2 along dirV. Their
            // ends are filled in below once the middle point exists.
            line2[0] = new VectorBase[] { new VectorBase(), pts[0] + (dirLine*0.4)+(dirV*r)/2, new VectorBase() };
            line3[0] = new VectorBase[] { new VectorBase(), pts[0] + (dirLine*0.4), new VectorBase() };
            line4[0] = new VectorBase[] { new VectorBase(), pts[0] + (dirLine*0.4)-(dirV*r)/2, new VectorBase() };
            // Each stroke ends at its middle point offset by +dirV2*r and -dirV2*r, both pulled
            // back by dirLine/5. This makes a V shape that opens toward the base point.
            line2[0][0] = line2[0][1] + (dirV2*r) - (dirLine/5);
            line2[0][2] = line2[0][1] - (dirV2*r) - (dirLine/5);
            line3[0][0] = line3[0][1] + (dirV2*r) - (dirLine/5);
            line3[0][2] = line3[0][1] - (dirV2*r) - (dirLine/5);
            line4[0][0] = line4[0][1] + (dirV2*r) - (dirLine/5);
            line4[0][2] = line4[0][1] - (dirV2*r) - (dirLine/5);

            // The first symbol is drawn in order: bar, closed loop, then the three strokes.
            canvas.DrawPolyline ( line[0] );
            canvas.DrawPolyline ( line1[0] );
            canvas.DrawPolyline ( line2[0] );
            canvas.DrawPolyline ( line3[0] );
            canvas.DrawPolyline ( line4[0] );

            // The same symbol is mirrored at 40% from the action point. The offsets still subtract
            // dirLine/5, so this half also leans toward the base point.
            line[0] = new VectorBase[] { pts[1] - (dirLine*0.4)+(dirV*r), pts[1] - (dirLine*0.4)-(dirV*r)};
            line1[0] = new VectorBase[] { line[0][1], line[0][1] + (dirV2*r) - (dirLine/5), line[0][0] + (dirV2*r) - (dirLine/5), line[0][0], line[0][0] - (dirV2*r) - (dirLine/5), line[0][1] - (dirV2*r) - (dirLine/5), line[0][1] };
            line2[0] = new VectorBase[] { new VectorBase(), pts[1] - (dirLine*0.4)+(dirV*r)/2, new VectorBase() };
            line3[0] = new VectorBase[] { new VectorBase(), pts[1] - (dirLine*0.4), new VectorBase() };
            line4[0] = new VectorBase[] { new VectorBase (), pts[1] - (dirLine*0.4) - (dirV*r)/2, new VectorBase () };
            line2[0][0] = line2[0][1] + (dirV2*r) - (dirLine/5);
            line2[0][2] = line2[0][1] - (dirV2*r) - (dirLine/5);
            line3[0][0] = line3[0][1] + (dirV2*r) - (dirLine/5);
            line3[0][2] = line3[0][1] - (dirV2*r) - (dirLine/5);
            line4[0][0] = line4[0][1] + (dirV2*r) - (dirLine/5);
            line4[0][2] = line4[0][1] - (dirV2*r) - (dirLine/5);

            // The second symbol is drawn with the same pen as the first.
            canvas.DrawPolyline ( line[0] );
            canvas.DrawPolyline ( line1[0] );
            canvas.DrawPolyline ( line2[0] );
            canvas.DrawPolyline ( line3[0] );
            canvas.DrawPolyline ( line4[0] );
        }

        /// <summary>
        /// Reading casts the wrapper to the geometry type. Writing replaces the object held by the
        /// wrapper, not the wrapper itself, which stays owned by this contact.
        /// </summary>
        public ContactGeom3D BaseGeom
        {
            get
            {
                return (IXRANEX.Managed.DAFUL.Contact.ContactGeom3D)m_childBaseGeom;
            }
            set
            {
                m_childBaseGeom.Object = value;
            }
        }

        /// <summary>
        /// Follows the same pattern as BaseGeom, for the geometry type ContactGeom3DNF.
        /// </summary>
        public ContactGeom3DNF ActionGeom
        {
            get
            {
                return (ContactGeom3DNF)m_childActionGeom;
            }
            set
            {
                m_childActionGeom.Object = value;
            }
        }
        /// <summary>
        /// The four scalar settings follow the same wrapper pattern, and Initialize supplies their
        /// defaults when they are unset.
        /// </summary>
        public Variable StaticFrictionCoefficient
        {
            get
            {
                return (Variable)m_staFriCoef;
            }
            set
            {
                m_staFriCoef.Object = value;
            }
        }

        public Variable DynamicFrictionCoefficient
        {
            get
            {
                return (Variable)m_dynFriCoef;
            }
            set
            {
                m_dynFriCoef.Object = value;
            }
        }
        
        public Variable StictionVelocity
        {
            get
            {
                return (Variable)m_sticVel;
            }
            set
            {
                m_sticVel.Object = value;
            }
        }

        public Variable DynamicThreshold
        {
            get
            {
                return (Variable)m_dynThreshold;
            }
            set
            {
                m_dynThreshold.Object = value;
            }
        }

        /// <summary>
        /// Created in both constructors and not reassigned afterwards, so the properties can
        /// dereference them without a null check.
        /// </summary>
        private Child<ContactGeom3D, Update> m_childBaseGeom;
        private Child<ContactGeom3DNF, Update> m_childActionGeom;
        private Child<Variable, Update> m_staFriCoef;
        private Child<Variable, Update> m_dynFriCoef;
        private Child<Variable, Update> m_sticVel;
        private Child<Variable, Update> m_dynThreshold;
    }
}
