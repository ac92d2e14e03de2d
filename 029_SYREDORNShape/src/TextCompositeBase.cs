/*
 * Shape holding a template id, a sign flag, a list count and five input or base strings. These are
 * persisted after the base text fields in a fixed order shared by GetPropertyDefinitions,
 * LoadFieldsCore and SaveFieldsCore. The template id can also be set from a model mapping, and it
 * drives two derived length values. CopyFrom copies all eight values from another shape of this
 * type.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using SYREDOR.NShape.Interfaces;

namespace SYREDOR.NShape
{
    public class TextCompositeBase : TextBase, IDiscretsInputProp, IIdentityNumber
    {
        public TextCompositeBase(ShapeType shapeType, Template template)
            : base(shapeType, template)
        {
        }
        public TextCompositeBase(ShapeType shapeType, IStyleSet styleSet) : base(shapeType, styleSet)
        {
        }

        public static new IEnumerable<EntityPropertyDefinition> GetPropertyDefinitions(int version)
        {
            foreach (var pi in TextBase.GetPropertyDefinitions(version))
            {
                yield return pi;
            }

            yield return new EntityFieldDefinition("ListCount", typeof(byte));
            // Declared as ushort, but LoadFieldsCore and SaveFieldsCore move it through the stream
            // as a 32-bit integer.
            yield return new EntityFieldDefinition("IdNumberTemplate", typeof(ushort));
            yield return new EntityFieldDefinition("AnalogSignal", typeof(string));
            yield return new EntityFieldDefinition("DiscretFirst", typeof(string));
            yield return new EntityFieldDefinition("DiscretSecond", typeof(string));
            yield return new EntityFieldDefinition("BaseFirst", typeof(string));
            yield return new EntityFieldDefinition("BaseSecond", typeof(string));
            yield return new EntityFieldDefinition("Sign", typeof(bool));
        }

        protected override void LoadFieldsCore(IRepositoryReader reader, int version)
        {
            base.LoadFieldsCore(reader, version);
            ListCount = reader.ReadByte();
            // Read as a 32-bit integer to match SaveFieldsCore, then narrowed to ushort.
            IdNumberTemplate = (ushort)reader.ReadInt32();
            AnalogSignal = reader.ReadString();
            DiscretFirst = reader.ReadString();
            DiscretSecond = reader.ReadString();
            BaseFirst = reader.ReadString();
            BaseSecond = reader.ReadString();
            // Sign comes last both here and in SaveFieldsCore, and the order of all eight reads
            // must match the writes.
            Sign = reader.ReadBool();
        }

        protected override void SaveFieldsCore(IRepositoryWriter writer, int version)
        {
            base.SaveFieldsCore(writer, version);
            writer.WriteByte(ListCount);
            writer.WriteInt32(IdNumberTemplate);
            writer.WriteString(AnalogSignal);
            writer.WriteString(DiscretFirst);
            writer.WriteString(DiscretSecond);
            writer.WriteString(BaseFirst);
            writer.WriteString(BaseSecond);
            writer.WriteBool(Sign);

        }

        [Category("Данные")]
        [DisplayName("Наличие знака")]
        public bool Sign { get; set; }

        
        /// <summary>
        /// Hidden from the property grid but still persisted and copied.
        /// </summary>
        [Category("Дискретные входные сигналы")]
        [DisplayName("Количество эл-тов в списке")]
        [Browsable(false)]
        public byte ListCount { get; set; }

        [Category("Инфо")]
        [DisplayName("Id шаблона")]
        public ushort IdNumberTemplate { get; set; }


        [Category("Аналоговые входные сигналы")]
        [DisplayName("Вход")]
        [ReadOnly(true)]
        public string AnalogSignal { get; set; }

        [Category("Дискретные входные сигналы")]
        [DisplayName("Вход 1")]
        [ReadOnly(true)]
        public string DiscretFirst { get; set; }

        [Category("Дискретные входные сигналы")]
        [DisplayName("Вход 2")]
        [ReadOnly(true)]
        public string DiscretSecond { get; set; }

        /// <summary>
        /// BaseFirst and BaseSecond are hidden from the grid but are persisted and copied like the
        /// visible fields.
        /// </summary>
        [DisplayName("База 1")]
        [Browsable(false)]
        public string BaseFirst { get; set; }

        [DisplayName("База 2")]
        [Browsable(false)]
        public string BaseSecond { get; set; }

        /// <summary>
        /// Only mapping id 30 is handled, and any other id is ignored. The integer is cast to
        /// ushort, so in an unchecked context it wraps, for example 70000 becomes 4464.
        /// </summary>
        protected override void ProcessExecModelPropertyChange(IModelMapping propertyMapping)
        {
            switch (propertyMapping.ShapePropertyId)
            {
                //ID шаблона
                case 30:
                    IdNumberTemplate = (ushort)propertyMapping.GetInteger();
                    break;
            }
        }

        public override void CopyFrom(Shape source)
        {
            base.CopyFrom(source);
            // Values are copied only when the source is a TextCompositeBase. For any other shape,
            // only base.CopyFrom applies.
            if (source is TextCompositeBase textCompositeBase)
            {
                this.ListCount = textCompositeBase.ListCount;
                this.IdNumberTemplate = textCompositeBase.IdNumberTemplate;
                this.AnalogSignal = textCompositeBase.AnalogSignal;
                this.DiscretFirst = textCompositeBase.DiscretFirst;
                this.DiscretSecond = textCompositeBase.DiscretSecond;
                this.BaseFirst = textCompositeBase.BaseFirst;
                this.BaseSecond = textCompositeBase.BaseSecond;
                this.Sign = textCompositeBase.Sign;
            }
        }

        /// <summary>
        /// Derived from IdNumberTemplate: 1007 gives 7, 1009 gives 6, and every other id gives 5.
        /// </summary>
        [Browsable(false)]
        public ushort IdNumberTemplateLength
        {
            get
            {
                switch (IdNumberTemplate)
                {
                    case 1007:
                        return 7;
                    case 1009:
                        return 6;
                    default:
                        return 5;
                }
            }
        }

        /// <summary>
        /// Derived from IdNumberTemplate: 1010 and 1011 give 1, and every other id gives 0.
        /// </summary>
        [Browsable(false)]
        public ushort ListSignLength
        {
            get
            {
                switch (IdNumberTemplate)
                {
                    case 1010:
                    case 1011:
                        return 1;
                    default:
                        return 0;
                }
            }
        }
    }
}
