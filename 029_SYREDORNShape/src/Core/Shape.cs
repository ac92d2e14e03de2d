// Written for the build: the core of the NShape diagram library that this fork's shapes and its callers
// (006 BinFileGraphics, 030 dialogs) use, with only the members they call. No diagram engine is here.
using System.Collections.Generic;

namespace SYREDOR.NShape
{
    /// <summary>
    /// Kind of a shape, given by its name.
    /// </summary>
    public class ShapeType
    {
        public ShapeType(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>
    /// Template a shape is made from; Title falls back to Name when none is set.
    /// </summary>
    public class Template
    {
        private string _title;

        public Template(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public string Title
        {
            get => string.IsNullOrEmpty(_title) ? Name : _title;
            set => _title = value;
        }

        public string Description { get; set; }

        public override string ToString() => Title;
    }

    /// <summary>
    /// Set of styles a shape is drawn with.
    /// </summary>
    public interface IStyleSet
    {
    }

    /// <summary>
    /// Shapes of one diagram.
    /// </summary>
    public interface IShapeCollection : IEnumerable<Shape>
    {
        int Count { get; }
    }

    /// <summary>
    /// Base of every shape: its type, template, its own number and the number of the element it is bound to.
    /// Saved fields: Number, then BindingNumber.
    /// </summary>
    public abstract class Shape
    {
        protected Shape(ShapeType shapeType, Template template)
        {
            Type = shapeType;
            Template = template;
        }

        protected Shape(ShapeType shapeType, IStyleSet styleSet)
        {
            Type = shapeType;
        }

        public ShapeType Type { get; }

        public Template Template { get; set; }

        public int Number { get; set; }

        public int BindingNumber { get; set; }

        public static IEnumerable<EntityPropertyDefinition> GetPropertyDefinitions(int version)
        {
            yield return new EntityFieldDefinition("Number", typeof(int));
            yield return new EntityFieldDefinition("BindingNumber", typeof(int));
        }

        public virtual void CopyFrom(Shape source)
        {
            Number = source.Number;
            BindingNumber = source.BindingNumber;
        }

        protected virtual void LoadFieldsCore(IRepositoryReader reader, int version)
        {
            Number = reader.ReadInt32();
            BindingNumber = reader.ReadInt32();
        }

        protected virtual void SaveFieldsCore(IRepositoryWriter writer, int version)
        {
            writer.WriteInt32(Number);
            writer.WriteInt32(BindingNumber);
        }

        protected virtual void ProcessExecModelPropertyChange(IModelMapping propertyMapping)
        {
        }
    }
}
