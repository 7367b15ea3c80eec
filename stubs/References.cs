// Stand-in for the host application's framework: the interfaces that the contact entities
// implement, and references (instances of an object drawn through a prototype).
using System.Collections.Generic;
using IXRANEX.Managed.Render;

namespace IXRANEX.Managed
{
    /// <summary>
    /// An entity whose related objects the host lists.
    /// </summary>
    public interface IEntityRelation
    {
        IEnumerable<ObjectBase> GetChildList();
    }

    /// <summary>
    /// A contact that updates the face sets' flags after a document of an older version opens.
    /// </summary>
    public interface IPostOpenDocumentForContact
    {
        void ChangeForCompatibility(Dictionary<ObjectBase, bool> facesets);
    }

    /// <summary>
    /// An obsolete entity that a newer one replaces.
    /// </summary>
    public interface IGenerable
    {
        bool Generable { get; }
        void ReplaceEntity(Document doc, IGenerable generableNew);
    }

    /// <summary>
    /// A geometry that a gap can be measured to.
    /// </summary>
    public interface IGapTarget
    {
    }

    /// <summary>
    /// An entity that names its gap targets.
    /// </summary>
    public interface IGapSupport
    {
        IGapTarget[] Target { get; }
    }

    /// <summary>
    /// A contact that takes part in the thermal analysis.
    /// </summary>
    public interface IThermalContactable
    {
    }

    /// <summary>
    /// An object that can be drawn again through references to it.
    /// </summary>
    public interface IReferencable
    {
        void Instantiate(Reference reference, Canvas canvas);
        void MakeReference(LinkedList<Reference> lstRef);
        bool Referencable { get; }
        bool Visible { get; }
    }

    /// <summary>
    /// A reference to a prototype object.
    /// </summary>
    public class Reference : ObjectBase
    {
        public Reference(ObjectBase prototype)
        {
            Prototype = prototype;
        }

        public ObjectBase Prototype { get; private set; }
    }

    /// <summary>
    /// The common implementation of <see cref="IReferencable"/>.
    /// </summary>
    public static class IReferencableImpl
    {
        /// <summary>
        /// Draws the referenced object on the canvas.
        /// </summary>
        public static void Instantiate(IReferencable referencable, Reference reference, Canvas canvas)
        {
            ((ObjectBase)referencable).Draw(canvas);
        }
    }
}
