// Stand-in for the host application's framework: the object model that the contact entities
// derive from (names, owners, documents, templates, navigator nodes and update events).
using System;
using System.Xml;
using IXRANEX.Managed.Render;
using IXRANEX.Unit;

namespace IXRANEX.Managed
{
    /// <summary>
    /// Why an update event was raised.
    /// </summary>
    public enum NotifyReason
    {
        Modify,
        LinkLost,
        LinkReferenced
    }

    /// <summary>
    /// Arguments of <see cref="ObjectBase.OnUpdate"/>.
    /// </summary>
    public class LinkEventArgs : EventArgs
    {
        public LinkEventArgs(NotifyReason reason)
        {
            Reason = reason;
        }

        public NotifyReason Reason { get; private set; }
    }

    /// <summary>
    /// A node of the model navigator.
    /// </summary>
    public interface INavigatorItem
    {
        bool GetModelNavigatorInformationImpl(XmlDocument xmlDom, XmlElement xmlEle, bool bHasChild);
        string GetModelNavigatorInformation();
    }

    /// <summary>
    /// Base of every object of a document.
    /// </summary>
    [Serializable]
    public class ObjectBase : INavigatorItem
    {
        /// <summary>
        /// Marks a child slot whose object raises updates to its owner.
        /// </summary>
        public sealed class Update
        {
        }

        public ObjectBase()
        {
            Enabled = true;
        }

        public ObjectBase(string strName) : this()
        {
            Name = strName;
        }

        public event Action<ObjectBase, LinkEventArgs> OnUpdate;

        public string Name { get; set; }
        public ObjectBase Owner { get; internal set; }
        public bool Hide { get; set; }
        public bool Enabled { get; set; }
        public string Comment { get; set; }

        /// <summary>
        /// The document this object sits in, found through its owners; null outside a document.
        /// </summary>
        public Document Document
        {
            get
            {
                ObjectBase owner = Owner;
                while (owner != null && !(owner is Document))
                    owner = owner.Owner;
                return owner as Document;
            }
        }

        /// <summary>
        /// The owners' names and this object's, dotted; the document's own level is left out.
        /// </summary>
        public string FullName
        {
            get
            {
                if (Owner == null || Owner is Document)
                    return Name;
                return Owner.FullName + "." + Name;
            }
        }

        public virtual string ReferenceType
        {
            get { return GetType().Name; }
        }

        public virtual void Initialize(ConvertFactor factor)
        {
        }

        /// <summary>
        /// Finds an object held directly by this one; null when there is none.
        /// </summary>
        public virtual ObjectBase FindLocal(string strName)
        {
            return null;
        }

        /// <summary>
        /// Walks a dotted full name level by level through <see cref="FindLocal"/>.
        /// </summary>
        public virtual ObjectBase Find(string strName)
        {
            ObjectBase found = this;
            foreach (string part in strName.Split('.'))
            {
                found = found.FindLocal(part);
                if (found == null)
                    return null;
            }
            return found;
        }

        public virtual void Draw(Canvas canvas)
        {
        }

        /// <summary>
        /// Asks the views to draw this object again, through the update event.
        /// </summary>
        public void ReDraw()
        {
            raise_OnUpdate(this, new LinkEventArgs(NotifyReason.Modify));
        }

        /// <summary>
        /// Takes this object out of its document.
        /// </summary>
        public void DestroyObject()
        {
            if (Document != null)
                Document.Remove(this);
        }

        public void raise_OnUpdate(ObjectBase sender, LinkEventArgs e)
        {
            if (OnUpdate != null)
                OnUpdate(sender, e);
        }

        public void WriteTemplate(XmlWriter writer)
        {
            WriteTemplateImpl(writer);
        }

        public void ReadTemplate(XmlReader reader)
        {
            ReadTemplateImpl(reader);
        }

        protected virtual void WriteTemplateImpl(XmlWriter writer)
        {
        }

        protected virtual void ReadTemplateImpl(XmlReader reader)
        {
        }

        /// <summary>
        /// Adds this object's node under <paramref name="xmlEle"/>.
        /// </summary>
        protected virtual bool GetModelNavigatorInformationImpl(XmlDocument xmlDom, XmlElement xmlEle, bool bHasChild)
        {
            XmlElement node = xmlDom.CreateElement("Node");
            node.SetAttribute("Name", Name);
            node.SetAttribute("HasChild", bHasChild.ToString());
            xmlEle.AppendChild(node);
            return true;
        }

        bool INavigatorItem.GetModelNavigatorInformationImpl(XmlDocument xmlDom, XmlElement xmlEle, bool bHasChild)
        {
            return GetModelNavigatorInformationImpl(xmlDom, xmlEle, bHasChild);
        }

        /// <summary>
        /// The navigator XML of this object; empty when it has no place in the navigator.
        /// </summary>
        string INavigatorItem.GetModelNavigatorInformation()
        {
            XmlDocument xmlDom = new XmlDocument();
            XmlElement root = xmlDom.CreateElement("Navigator");
            xmlDom.AppendChild(root);
            return GetModelNavigatorInformationImpl(xmlDom, root, false) ? xmlDom.OuterXml : string.Empty;
        }
    }

    /// <summary>
    /// A slot of its owner holding one child object.
    /// </summary>
    [Serializable]
    public class Child<T, U> where T : ObjectBase
    {
        private readonly ObjectBase m_owner;
        private T m_object;

        public Child(ObjectBase owner)
        {
            m_owner = owner;
        }

        /// <summary>
        /// Setting an object makes the slot's owner its <see cref="ObjectBase.Owner"/>.
        /// </summary>
        public T Object
        {
            get { return m_object; }
            set
            {
                m_object = value;
                if (value != null)
                    value.Owner = m_owner;
            }
        }

        public static explicit operator T(Child<T, U> child)
        {
            return child.m_object;
        }
    }

    /// <summary>
    /// Base of the properties of the entities.
    /// </summary>
    [Serializable]
    public class Property : ObjectBase
    {
    }

    /// <summary>
    /// A value given as an expression text.
    /// </summary>
    [Serializable]
    public class Variable : ObjectBase
    {
        public Variable(string strExpression)
        {
            Text = strExpression;
        }

        public string Text { get; private set; }
    }
}
