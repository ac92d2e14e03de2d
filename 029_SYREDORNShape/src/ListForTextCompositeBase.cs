/*
 * Shape carrying one byte count and one list string, both persisted after the base text fields.
 * GetPropertyDefinitions, LoadFieldsCore and SaveFieldsCore keep the same order: the count byte
 * first, then the string.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using SYREDOR.NShape.Interfaces;

namespace SYREDOR.NShape
{
    public class ListForTextCompositeBase : TextBase
    {
        public ListForTextCompositeBase(ShapeType shapeType, Template template)
            : base(shapeType, template)
        {
        }
        public ListForTextCompositeBase(ShapeType shapeType, IStyleSet styleSet) : base(shapeType, styleSet)
        {
        }

        public static new IEnumerable<EntityPropertyDefinition> GetPropertyDefinitions(int version)
        {
            foreach (var pi in TextBase.GetPropertyDefinitions(version))
            {
                yield return pi;
            }

            yield return new EntityFieldDefinition("ListCount", typeof(byte));
            yield return new EntityFieldDefinition("List", typeof(string));
        }

        /// <summary>
        /// Reads in the order SaveFieldsCore writes, so swapping the two calls would misread the
        /// stream.
        /// </summary>
        protected override void LoadFieldsCore(IRepositoryReader reader, int version)
        {
            base.LoadFieldsCore(reader, version);
            ListCount = reader.ReadByte();
            List = reader.ReadString();
        }

        protected override void SaveFieldsCore(IRepositoryWriter writer, int version)
        {
            base.SaveFieldsCore(writer, version);
            writer.WriteByte(ListCount);
            writer.WriteString(List);
        }


        [Category("Инфо")]
        [DisplayName("Количество эл-тов в списке")]
        public byte ListCount { get; set; }

        /// <summary>
        /// Stored as a single string, and nothing here ties its contents to ListCount.
        /// </summary>
        [Category("Инфо")]
        [DisplayName("Список")]
        public string List { get; set; }

    }
}
