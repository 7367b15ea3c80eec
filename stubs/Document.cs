// Stand-in for the host application's framework: the document, the 3D document and the named
// groups (bodies) that hold the model's objects.
using System;
using System.Collections.Generic;
using IXRANEX.Unit;

namespace IXRANEX.Managed
{
    /// <summary>
    /// Arguments of <see cref="Document.OnChildUpdated"/>: the navigator text of the child.
    /// </summary>
    public class DocumentEventArgs : EventArgs
    {
        public DocumentEventArgs(string strText)
        {
            Text = strText;
        }

        public string Text { get; private set; }
    }

    /// <summary>
    /// A model: the objects added to it, found by name, and its unit system.
    /// </summary>
    public class Document : ObjectBase
    {
        private readonly List<ObjectBase> m_objects = new List<ObjectBase>();

        public Document(ConvertFactor factor)
        {
            InitialConvertFactor = factor;
        }

        public event Action<ObjectBase, DocumentEventArgs> OnChildUpdated;

        public ConvertFactor InitialConvertFactor { get; private set; }

        public void Add(ObjectBase obj)
        {
            obj.Owner = this;
            m_objects.Add(obj);
        }

        public void Remove(ObjectBase obj)
        {
            if (m_objects.Remove(obj))
                obj.Owner = null;
        }

        public override ObjectBase FindLocal(string strName)
        {
            return m_objects.Find(obj => obj.Name == strName);
        }

        public void raise_OnChildUpdated(ObjectBase sender, DocumentEventArgs e)
        {
            if (OnChildUpdated != null)
                OnChildUpdated(sender, e);
        }
    }

    /// <summary>
    /// A 3D model, with the size of the symbols drawn in it.
    /// </summary>
    public class Document3D : Document
    {
        public Document3D(ConvertFactor factor) : base(factor)
        {
        }

        public double IconSize { get; set; }
    }

    /// <summary>
    /// A named group of objects, such as a body that owns its face sets.
    /// </summary>
    [Serializable]
    public class MultiObject : ObjectBase
    {
        private readonly List<ObjectBase> m_objects = new List<ObjectBase>();

        public MultiObject(string strName) : base(strName)
        {
        }

        public void Add(ObjectBase obj)
        {
            obj.Owner = this;
            m_objects.Add(obj);
        }

        public override ObjectBase FindLocal(string strName)
        {
            return m_objects.Find(obj => obj.Name == strName);
        }
    }
}
