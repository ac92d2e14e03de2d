// Written for the build: the NShape shape bases that this fork's shapes and the graphics-menu file
// builder (006 BinFileGraphics) use, with only the members they call.
using System.Collections.Generic;
using System.Drawing;
using SYREDOR.NShape.Interfaces;
using SYREDOR.NShape.TemplateClasses;

namespace SYREDOR.NShape.TemplateClasses
{
    /// <summary>
    /// Shape with a rectangular size.
    /// </summary>
    public abstract class RectangleBase : Shape
    {
        protected RectangleBase(ShapeType shapeType, Template template)
            : base(shapeType, template)
        {
        }

        public int Width { get; set; }

        public int Height { get; set; }
    }
}

namespace SYREDOR.NShape
{
    /// <summary>
    /// Shape showing a text. Saved fields: those of Shape, then Text.
    /// </summary>
    public class TextBase : Shape
    {
        public TextBase(ShapeType shapeType, Template template)
            : base(shapeType, template)
        {
        }

        public TextBase(ShapeType shapeType, IStyleSet styleSet)
            : base(shapeType, styleSet)
        {
        }

        public string Text { get; set; } = string.Empty;

        public static new IEnumerable<EntityPropertyDefinition> GetPropertyDefinitions(int version)
        {
            foreach (var pi in Shape.GetPropertyDefinitions(version))
            {
                yield return pi;
            }
            yield return new EntityFieldDefinition("Text", typeof(string));
        }

        public override void CopyFrom(Shape source)
        {
            base.CopyFrom(source);
            if (source is TextBase textBase)
            {
                Text = textBase.Text;
            }
        }

        protected override void LoadFieldsCore(IRepositoryReader reader, int version)
        {
            base.LoadFieldsCore(reader, version);
            Text = reader.ReadString();
        }

        protected override void SaveFieldsCore(IRepositoryWriter writer, int version)
        {
            base.SaveFieldsCore(writer, version);
            writer.WriteString(Text);
        }
    }

    /// <summary>
    /// Named bitmap shown by a picture.
    /// </summary>
    public class NamedImage
    {
        public NamedImage(Bitmap image, string name)
        {
            Image = image;
            Name = name;
        }

        public Bitmap Image { get; set; }

        public string Name { get; set; }
    }

    /// <summary>
    /// Picture shape; Identity is the id of its first image in the graphics-menu file.
    /// </summary>
    public class PictureBase : RectangleBase
    {
        public PictureBase(ShapeType shapeType, Template template)
            : base(shapeType, template)
        {
        }

        public ushort Identity { get; set; }

        public NamedImage Image { get; set; }
    }

    /// <summary>
    /// Picture whose State (0 to 3) is driven by two discrete inputs.
    /// </summary>
    public class DynamicPictureBase : PictureBase, IDiscretsInputProp
    {
        public DynamicPictureBase(ShapeType shapeType, Template template)
            : base(shapeType, template)
        {
        }

        public ushort State { get; set; }

        public string BaseFirst { get; set; } = string.Empty;

        public string BaseSecond { get; set; } = string.Empty;

        public string DiscretFirst { get; set; } = string.Empty;

        public string DiscretSecond { get; set; } = string.Empty;
    }

    /// <summary>
    /// Menu button: a button with StrNumber 0 opens a submenu of its commands, any other StrNumber is a
    /// string button of the main menu; Value orders the buttons.
    /// </summary>
    public class ButtonBase : PictureBase
    {
        public ButtonBase(ShapeType shapeType, Template template)
            : base(shapeType, template)
        {
        }

        public byte StrNumber { get; set; }

        public byte Value { get; set; }

        public string Heading { get; set; }

        public byte CommandCount { get; set; }

        public int CommandIndex { get; set; }

        public List<string> CommandsNumbers { get; set; } = new List<string>();

        public List<string> Commands { get; set; } = new List<string>();
    }

    /// <summary>
    /// Polyline whose look is driven by two discrete inputs.
    /// </summary>
    public class DynamicPolylineBase : Shape, IDiscretsInputProp
    {
        public DynamicPolylineBase(ShapeType shapeType, Template template)
            : base(shapeType, template)
        {
        }

        public string BaseFirst { get; set; } = string.Empty;

        public string BaseSecond { get; set; } = string.Empty;

        public string DiscretFirst { get; set; } = string.Empty;

        public string DiscretSecond { get; set; } = string.Empty;
    }
}

namespace SYREDOR.NShape.GeneralShapes
{
    /// <summary>
    /// The dynamic polyline of the shape library.
    /// </summary>
    public class DynamicPolyline : DynamicPolylineBase
    {
        public DynamicPolyline(ShapeType shapeType, Template template)
            : base(shapeType, template)
        {
        }
    }
}
