/*
 * Holds a shape's list of text lines together with up to four base strings and up to four signal
 * strings, and builds a padded output view of the lines. GetPropertyDefinitions, LoadFieldsCore
 * and SaveFieldsCore share one field order: three byte counters, then four Base strings, four
 * Signal strings and sixteen Line strings. Loading reads every slot and then trims the lists to
 * BitCount and ListCount. Saving pads the lists back out to the fixed slot counts. Result pads
 * each non-empty line to MaxLength and adds blank lines until the count reaches a power of two,
 * and ResultString and ListString read the lists for display.
 */
using System;
using System.Collections.Generic;
using SYREDOR.NShape.Interfaces;
using System.Linq;
using System.ComponentModel;
using System.Drawing.Drawing2D;

namespace SYREDOR.NShape
{
    public class ListBase : TextBase
    {
        /// <summary>
        /// Number of lines in use. LoadFieldsCore keeps only this many entries of OurList, and
        /// ListString reads this many.
        /// </summary>
        [Category("Инфо")]
        [DisplayName("Кол-во строк")]
        [ReadOnly(true)]
        public byte ListCount{ get; set; }
        
        [Category("Инфо")]
        [DisplayName("Список")]
        [ReadOnly(true)]
        public string ListString
        {
            get
            {
                // Under a template with this exact title, the list is shown as four
                // comma-separated entries, and any other count in OurList gives an empty string.
                if (Template?.Title == "Список для цвета")
                {
                    if (OurList.Count == 4)
                    {
                        return $"{OurList[0]}" + ", " + $"{OurList[1]}" + ", " + $"{OurList[2]}" + ", " + $"{OurList[3]}";
                    }

                    return string.Empty;
                }

                string list = string.Empty;
                // Reads OurList by index up to ListCount, so OurList must hold at least ListCount
                // entries. With entries "A" and "B" and ListCount 2, the result is "A B " with a
                // trailing space.
                for (int i = 0; i < ListCount; i++)
                {
                    list += $"{OurList[i]} ";
                }
                return list;
            }
        }
        /// <summary>
        /// Width in characters that Result pads each line and each blank filler line to.
        /// </summary>
        [Category("Инфо")]
        [DisplayName("Длина эл-та")]
        [ReadOnly(true)]
        public byte MaxLength { get; set; }

        /// <summary>
        /// LoadFieldsCore keeps this many entries of Bases and of Signals.
        /// </summary>
        [Category("Инфо")]
        [DisplayName("Кол-во бит")]
        [Description("Выделяемая память под заданное количество строк")]
        [ReadOnly(true)]
        public byte BitCount { get; set; }
        /// <summary>
        /// Joins the padded lines of Result with no separator. With MaxLength 3 and lines "ab" and
        /// "c", the text is "ab c  ".
        /// </summary>
        [Browsable(false)]
        public string ResultString
        {
            get
            {
                string summary = string.Empty;
                return Result.Aggregate(summary, (current, t) => current + t);
            }
        }

        [Browsable(false)]
        public List<string> Result
        {
            get
            {
                var result = new List<string>();

                // Empty entries are dropped. Lines longer than MaxLength stay whole because the
                // padding loop does not run for them.
                foreach (var str in OurList.Where(s => s.Length > 0))//только не нулевые строки
                {
                    var addSpaceToString = string.Empty;
                    for (int i = str.Length; i < MaxLength; i++)
                    {
                        addSpaceToString += " ";
                    }
                    var fullstring = str + addSpaceToString;

                    result.Add(fullstring);
                }

                // The filler count comes from the number of kept lines. For example, three lines
                // get one blank line, giving four entries.
                var additionalEmptyList = GetEmptyStrings(result.Count, MaxLength);
                if(additionalEmptyList.Count>0) result.AddRange(additionalEmptyList);
                return result;
            }
        }

        /// <summary>
        /// Each filler string is maxLength spaces long, so with maxLength 0 the fillers are empty
        /// strings.
        /// </summary>
        private List<string> GetEmptyStrings(int count, int maxLength)
        {
            var additionalEmptyString = GetAdditionalEmptyStrings(count);
            var additionalEmptyList = new List<string>();

            for (int i = 0; i < additionalEmptyString; i++)
            {
                var strToAdd= string.Empty;
                for (int j = 0; j < maxLength; j++)
                {
                    strToAdd += " ";
                }
                
                additionalEmptyList.Add(strToAdd);
            }

            return additionalEmptyList;
        }

        /// <summary>
        /// Returns how many entries are missing up to the next power of two between 2 and 128: 0
        /// gives 0, 1 gives 1, 3 gives 1, 5 gives 3 and 20 gives 12. Above 128 the result is
        /// negative, and the filler loop then adds nothing.
        /// </summary>
        private int GetAdditionalEmptyStrings(int signSize)
        {
            int numberOfEmptyStrings;
            if (signSize == 0)
            {
                numberOfEmptyStrings = 0;
            }
            else if (signSize >= 1 && signSize <= 2)
            {
                numberOfEmptyStrings = 2 - signSize;
            }
            else if (signSize > 2 && signSize <= 4)
            {
                numberOfEmptyStrings = 4 - signSize;
            }
            else if (signSize > 4 && signSize <= 8)
            {
                numberOfEmptyStrings = 8 - signSize;
            }
            else if (signSize > 8 && signSize <= 16)
            {
                numberOfEmptyStrings = 16 - signSize;
            }
            else if (signSize > 16 && signSize <= 32)
            {
                numberOfEmptyStrings = 32 - signSize;
            }
            else if (signSize > 32 && signSize <= 64)
            {
                numberOfEmptyStrings = 64 - signSize;
            }
            else 
            {
                numberOfEmptyStrings = 128 - signSize;
            }
            return numberOfEmptyStrings;
        }

        [Browsable(false)]
        public List<string> Bases { get; set; } = new List<string>();


        [Browsable(false)]
        public List<string> Signals { get; set; } = new List<string>();

        /// <summary>
        /// The list lines. They are stored in sixteen slots and trimmed to ListCount on load.
        /// </summary>
        [Browsable(false)]
        public List<string> OurList { get; set; } = new List<string>();
  
        public ListBase(ShapeType shapeType, Template template)
            : base(shapeType, template)
        { }
        public ListBase(ShapeType shapeType, IStyleSet styleSet)
            :base(shapeType, styleSet)
        {}
        /// <summary>
        /// The field order here matches the order in which LoadFieldsCore reads and SaveFieldsCore
        /// writes.
        /// </summary>
        public static new IEnumerable<EntityPropertyDefinition> GetPropertyDefinitions(int version)
        {
            foreach (var pi in TextBase.GetPropertyDefinitions(version))
            {
                yield return pi;
            }

            yield return new EntityFieldDefinition("ListCount", typeof(Byte));
            yield return new EntityFieldDefinition("MaxLength", typeof(Byte));
            yield return new EntityFieldDefinition("BitCount", typeof(Byte));

            for (int i = 1; i <=4; i++)
            {
                yield return new EntityFieldDefinition($"Base {i}", typeof(string));
            }
            for (int i = 1; i <= 4; i++)
            {
                yield return new EntityFieldDefinition($"Signal {i}", typeof(string));
            }
            for (int i = 1; i <= 16; i++)
            {
                yield return new EntityFieldDefinition($"Line {i}", typeof(string));
            }
        }
        public override void CopyFrom(Shape source)
        {
            base.CopyFrom(source);
            if (source is ListBase listbase)
            {
                this.ListCount = listbase.ListCount;
                this.MaxLength = listbase.MaxLength;
                this.BitCount = listbase.BitCount;
                // The lists are emptied first, so a shape copied into twice holds only the latest set.
                this.Bases.Clear();
                this.Signals.Clear();
                this.OurList.Clear();
                foreach (string str in listbase.Bases)
                {
                    this.Bases.Add(str);
                }
                foreach (string str in listbase.Signals)
                {
                    this.Signals.Add(str);
                }
                foreach (string str in listbase.OurList)
                {
                    this.OurList.Add(str);
                }
                // Empty strings are filtered out after copying. Each list is replaced by a new
                // instance, so the target does not share list objects with the source.
                Bases = Bases.Where(command => command.Length > 0).ToList();
                Signals = Signals.Where(command => command.Length > 0).ToList();
                OurList = OurList.Where(command => command.Length > 0).ToList();
            }
        }
        protected override void LoadFieldsCore(IRepositoryReader reader, int version)
        {
            base.LoadFieldsCore(reader, version);
            ListCount = reader.ReadByte();
            MaxLength = reader.ReadByte();
            BitCount = reader.ReadByte();

            // Every fixed slot is read, even unused ones, so the reader stays aligned for the next
            // field. The values are appended to whatever the lists already hold.
            for (int i = 0; i < 4; i++)
            {
                var bases = reader.ReadString();
                Bases.Add(bases);
            }
            for (int i = 0; i < 4; i++)
            {
                var signal = reader.ReadString();
                Signals.Add(signal);
            }
            for (int i = 0; i < 16; i++)
            {
                var line = reader.ReadString();
                OurList.Add(line);
            }

            // Trims the lists to the counts just read. For example, BitCount 2 keeps the first two
            // Bases and Signals, and ListCount 5 keeps the first five lines. Take returns fewer
            // entries if a list is shorter.
            Bases = this.Bases.Take(BitCount).ToList();
            Signals = this.Signals.Take(BitCount).ToList();
            OurList = this.OurList.Take(ListCount).ToList();
        }
        protected override void SaveFieldsCore(IRepositoryWriter writer, int version)
        {
            base.SaveFieldsCore(writer, version);
            writer.WriteByte(ListCount);
            writer.WriteByte(MaxLength);
            writer.WriteByte(BitCount);
            // Empty strings fill the lists up to four, four and sixteen entries, so the written
            // layout matches what LoadFieldsCore reads. The padding goes into the shape's own
            // lists, which keep it after saving.
            for (int i = Bases.Count; i < 4; i++)
            {
                this.Bases.Add("");
            }
            foreach (var t in this.Bases)
            {
                writer.WriteString(t);
            }
            for (int i = Signals.Count; i < 4; i++)
            {
                this.Signals.Add("");
            }
            foreach (var t in this.Signals)
            {
                writer.WriteString(t);
            }
            for (int i = OurList.Count; i < 16; i++)
            {
                this.OurList.Add("");
            }
            foreach (var t in this.OurList)
            {
                writer.WriteString(t);
            }
        }

        /// <summary>
        /// Model property changes are ignored for this shape.
        /// </summary>
        protected override void ProcessExecModelPropertyChange(IModelMapping propertyMapping)
        { }
    }
}
