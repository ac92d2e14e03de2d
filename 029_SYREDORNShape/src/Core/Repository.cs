// Written for the build: the NShape repository and model-mapping types that this fork's shapes use
// (called members only).
using System;

namespace SYREDOR.NShape
{
    /// <summary>
    /// Description of one saved property of an entity.
    /// </summary>
    public abstract class EntityPropertyDefinition
    {
        protected EntityPropertyDefinition(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>
    /// Saved field of a simple type.
    /// </summary>
    public class EntityFieldDefinition : EntityPropertyDefinition
    {
        public EntityFieldDefinition(string name, Type type)
            : base(name)
        {
            Type = type;
        }

        public Type Type { get; }
    }

    /// <summary>
    /// Reads an entity's fields in the order they were written.
    /// </summary>
    public interface IRepositoryReader
    {
        byte ReadByte();
        string ReadString();
        int ReadInt32();
        bool ReadBool();
    }

    /// <summary>
    /// Writes an entity's fields in the order of its property definitions.
    /// </summary>
    public interface IRepositoryWriter
    {
        void WriteByte(byte value);
        void WriteString(string value);
        void WriteInt32(int value);
        void WriteBool(bool value);
    }

    /// <summary>
    /// Link from a model object's value to a shape property, given by the shape's property id.
    /// </summary>
    public interface IModelMapping
    {
        int ShapePropertyId { get; }
        int GetInteger();
    }
}
