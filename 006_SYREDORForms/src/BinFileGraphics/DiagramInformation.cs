/*
 * Lays out a diagram's shapes as result-menu data. It records where each text, composite text,
 * list and dynamic picture sits on the display, and builds a byte-offset map of the menu file
 * padded to whole words. It also packs list states into bit fields of 16-bit words and collects
 * button command tables. GetInfo must run first, because it stores the shape collection that the
 * computed shape lists read and fills every settable property in one pass. Display positions start
 * at 8 and IDT text positions at 32768, each advancing by the length of what is placed there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SYREDOR.NShape;
using ButtonBase = SYREDOR.NShape.ButtonBase;

namespace SYREDOR.Forms.BinFileGraphics
{
    /// <summary>
    /// Holds the results for one diagram at a time; calling GetInfo again replaces every result
    /// collection with new instances.
    /// </summary>
    public class DiagramInformation
    {
        #region [Coding]
        /// <summary>
        /// Assigned only in GetInfo; until then it is null, so the properties that call OfType on
        /// it throw ArgumentNullException.
        /// </summary>
        private IShapeCollection _shapeCollection;
        #endregion [Coding]

        #region [Properties]

        /// <summary>
        /// Receives the same position-to-text entries as ResultMenuDisplay.Item1, without the
        /// parallel number list.
        /// </summary>
        public Dictionary<ushort, string> ResultMenuDisplayOld { get; private set; }  

        /// <summary>
        /// Item1 maps display character positions to the text placed there. Item2 is filled in the
        /// same order: the element Number for labels, lists and dynamic pictures, and 0 for
        /// underscore, number and units pieces.
        /// </summary>
        public (Dictionary<ushort, string>, List<int>) ResultMenuDisplay { get; private set; }

        /// <summary>
        /// Keys are byte offsets in the menu file; labels and units are padded to even length, so
        /// they start on word boundaries while no odd-length list string comes before them.
        /// </summary>
        public Dictionary<ushort, string> ResultMenuFile { get; private set; }
        /// <summary>
        /// Word count of the file, rounded up to a multiple of 8.
        /// </summary>
        public ushort ResultMenuUshortCount { get; private set; }

        /// <summary>
        /// Plain texts only: keys start at 32768 and Item2 carries each text's Number, which
        /// GetMenuResultPositionColor searches.
        /// </summary>
        public (Dictionary<ushort, string>, List<int>) ResultMenuFileAndDisplayIDT { get; private set; }

        public Dictionary<ushort, string> ResultMenuFileIDT { get; private set; }

        /// <summary>
        /// Display positions of the underscore pieces of signed composite texts; the bit packing in
        /// GetInfo reads them by the same index as TextCompositeBaseWithList.
        /// </summary>
        public List<ushort> PositionsListTextCompositeBaseInResultMenuDisplay { get; private set; }

        /// <summary>
        /// One display position per ListBase, in ListBase order; each list reserves MaxLength
        /// characters from there.
        /// </summary>
        public List<ushort> PositionsListBaseInResultMenuDisplay { get; private set; }

        /// <summary>
        /// One display position per dynamic picture, each reserving a single character.
        /// </summary>
        public List<ushort> PositionsListDynamicPictureBaseInResultMenuDisplay { get; private set; }

        /// <summary>
        /// Pictures with distinct Identity values; when several share one, the first in collection
        /// order is kept.
        /// </summary>
        public List<PictureBase> ForBlockIDE { get; private set; }

        /// <summary>
        /// Re-queried on every access, sorted by Value.
        /// </summary>
        public List<ButtonBase> ButtonBase => this._shapeCollection.OfType<ButtonBase>().OrderBy(btn => btn.Value).ToList();

        /// <summary>
        /// Buttons with StrNumber 0 and a non-zero Value; GetStringMenu builds InfoCommand from
        /// these, in Value order.
        /// </summary>
        public List<ButtonBase> ButtonBaseWithoutZeroCommand => this.ButtonBase.Where(btn=>btn.StrNumber == 0 && btn.Value != 0).OrderBy(btn => btn.Value).ToList();

        /// <summary>
        /// Только строковые кнопки
        /// </summary>
        public List<ButtonBase> ButtonBaseStr => this.ButtonBase.OrderBy(b => b.Value).Where(btn => btn.StrNumber != 0).ToList();

        /// <summary>
        /// Follows the Value order of ButtonBaseStr.
        /// </summary>
        public List<byte> ButtonBaseStrNumbers => this.ButtonBaseStr.Select(s => s.StrNumber).ToList();

        public List<DynamicPictureBase> DynamicPictureBase => this._shapeCollection.OfType<DynamicPictureBase>().ToList();

        public List<string> UnitsMeasurement { get; private set; }

        /// <summary>
        /// Для файла меню
        /// </summary>
        public Dictionary<ushort, string> Numbers { get; private set; }
        /// <summary>
        /// Plain texts only: composite texts and lists are skipped even though
        /// OfType&lt;TextBase&gt; yields them. GetInfo builds IDT positions and NeedBlockIDT from
        /// this list.
        /// </summary>
        public List<TextBase> TextBase
        {
            get
            {
                var control = new List<TextBase>();

                foreach (TextBase t in this._shapeCollection.OfType<TextBase>())
                {
                    if (t is TextCompositeBase)
                    {
                        continue;
                    }
                    if (t is ListBase)
                    {
                        continue;
                    }
                    control.Add(t);
                }
                return control;
            }
        }

        public List<TextCompositeBase> TextCompositeBase => this._shapeCollection.OfType<TextCompositeBase>().ToList();

        /// <summary>
        /// Composite texts with Sign set; each becomes a 2-bit field in DataList.
        /// </summary>
        public List<TextCompositeBase> TextCompositeBaseWithList => this._shapeCollection.OfType<TextCompositeBase>().Where(s => s.Sign).ToList();

        public List<ListBase> ListBase => this._shapeCollection.OfType<ListBase>().ToList();

        /// <summary>
        /// Filled in ListBase order while the list bit fields are packed.
        /// </summary>
        public List<byte> ListBaseMaxLength { get; private set; }

        public List<int> ListBaseOffset { get; private set; }

        public bool FirstListExist => this._shapeCollection.OfType<TextCompositeBase>().Any(s => s.Sign);

        public bool ThirdListExist => this.DynamicPictureBase.Any();

        /// <summary>
        /// Base is the word offset of the padded label in the file, Symbol that label, NumberBase
        /// the word offset of the units string, units the units text (one blank when empty).
        /// </summary>
        public (ushort Base, string Symbol, ushort NumberBase, string units)[] TextCompositeWithoutListAndNumber { get; private set; }

        /// <summary>
        /// Identity, display position and State of each dynamic picture, in collection order.
        /// </summary>
        public (ushort Base, ushort State, ushort Count)[] InfoDynamic { get; private set; }

        /// <summary>
        /// One entry per packed field: maska is the field's mask inside its 16-bit word, address
        /// the word index, bitsCount the width, skipBit the bits left unused in the previous word
        /// when the field had to move on, posText its display position.
        /// </summary>
        public (ushort maska, ushort countEleme, ushort masEndLength, ushort posText, ushort address, ushort bitsCount, ushort skipBit)[] DataList { get; private set; }

        /// <summary>
        /// Parallel lists with one element per button from ButtonBaseWithoutZeroCommand.
        /// </summary>
        public (List<string> Name, List<ushort> CountCommand, List<List<string>> NumberCommands, List<List<string>> Commands, List<ushort> CommandsIndexes, List<byte> Values) InfoCommand { get; private set; }

        public List<ushort> PositionsTextBase { get; private set; }

        /// <summary>
        /// Display position where each composite text starts, added even for a text without '='
        /// that places nothing.
        /// </summary>
        public List<ushort> PositionsTextCompositeBase { get; private set; }

        public List<DynamicPolylineBase> BindingDynamicPolylineBase { get; private set; }

        public List<TextBase> BindingTextBase => this.TextBase.Where(t=>t.BindingNumber!=0).ToList();

        public List<TextCompositeBase> BindingTextCompositeBase => this.TextCompositeBase.Where(t => t.BindingNumber != 0).ToList();

        public List<ListBase> BindingListBase => this.ListBase.Where(t => t.BindingNumber != 0).ToList();

        public List<DynamicPictureBase> BindingDynamicPictureBase => this.DynamicPictureBase.Where(t => t.BindingNumber != 0).ToList();
        #endregion [Properties]

        #region [Help members]
        /// <summary>
        /// Looks for Colors.txt directly in the application's startup folder.
        /// </summary>
        public bool FileColorsExist
            => File.Exists(Application.StartupPath + "\\Colors.txt");

        /// <summary>
        /// True when at least one plain text exists.
        /// </summary>
        public bool NeedBlockIDT
            => this.TextCount > 0;

        public ushort TextBaseSymbolCount
        {
            /*
             * кол-во символов, которые встречаются в тексте, без учета того, 
             * что могут быть слова которые встречаются несколько раз ( по 2 байта на символ )
             */
            get => (ushort)this.TextBase.Sum(text => text.Text.Length);
        } 

        public ushort TextCount
        {
            get => (ushort)this.TextBase.Count;
        }

        public ushort TextCompositeCount
        {
            /*
             * число для всех составных текстов, кол-во слов-*2( одна буква -2 байта )
             */
            get => (ushort)(this.TextCompositeBase.Count * 2);
        }

        public ushort TextCompositeWithListCount
        {
            get => (ushort)this.TextCompositeBaseWithList.Count;
        }

        /// <summary>
        /// TextCompositeCount is already doubled, so this is four per composite text plus one per
        /// plain text, e.g. 3 composite and 2 plain texts give 14.
        /// </summary>
        public ushort AllTextElementCount
        {
            get => (ushort)(this.TextCompositeCount * 2 + this.TextCount);
        }

        public ushort ListCount
        {
            /*
             * кол-во списков + кол-во сосавных текстов
             */
            get => (ushort)(this.TextCompositeWithListCount + this.DynamicPictureBase.Count() + this.ListBase.Count());
        }

        /// <summary>
        /// Sum of the three list word counts below.
        /// </summary>
        public ushort ListUshortCountResultMenuFile
        {
            get => (ushort)(FirstListUshortCountResultMenuFile + SecondListUshortCountResultMenuFile + ThirdUshortCountResultMenuFile);
        }

        public ushort TextUshortCountResultMenuFile { get; private set; } //кол-во слоов в результирующем меню, который состоит из букав и чисел

        /// <summary>
        /// Matches the 4-byte "+-  " block GetInfo appends when a signed composite text exists.
        /// </summary>
        public ushort FirstListUshortCountResultMenuFile
        {
            get => (ushort)(this.FirstListExist ? 2 : 0); //8 байт = 2 слова
        }

        public ushort SecondListUshortCountResultMenuFile
        {
            // Integer division: list strings of 5 and 4 bytes give 9 / 2 = 4 words.
            get => (ushort)(ListBase.Sum(l => l.ResultString.Length) / 2);
        }

        public ushort ThirdUshortCountResultMenuFile
        {
            // Fixed 2, the size of the 4-byte block written for dynamic pictures.
            get => 2; //8 байт = 2 слова
        }

        /// <summary>
        /// One number per composite text.
        /// </summary>
        public ushort NumberCount => (ushort)this.TextCompositeBase.Count;

        /// <summary>
        /// Builds all layouts in order: plain-text IDT positions, composite texts, the distinct
        /// units, the list and dynamic-picture blocks, word padding, bit fields, the button table,
        /// the 200-character display check, and the distinct pictures. Later steps depend on
        /// positions and counts left by earlier ones.
        /// </summary>
        public void GetInfo(IShapeCollection shapeCollection)
        {
            _shapeCollection = shapeCollection;
            this.TextUshortCountResultMenuFile = 0;
            // counter is the next display character position; count is the next byte offset in the
            // menu file.
            ushort counter = 8;
            ushort count = 0;
            this.ResultMenuDisplayOld = new Dictionary<ushort, string>();
            this.ResultMenuDisplay = (new Dictionary<ushort, string>(), new List<int>());
            this.ResultMenuFile = new Dictionary<ushort, string>();
            // Plain texts get their own position range from 32768, kept apart from the display
            // counter.
            ushort counterIDT = 32768;
            this.ResultMenuFileAndDisplayIDT = (new Dictionary<ushort, string>(), new List<int>());
            this.UnitsMeasurement = new List<string>();
            this.Numbers = new Dictionary<ushort, string>();
            this.PositionsListTextCompositeBaseInResultMenuDisplay = new List<ushort>();
            this.PositionsListBaseInResultMenuDisplay = new List<ushort>();
            this.PositionsListDynamicPictureBaseInResultMenuDisplay = new List<ushort>();
            // Sized for every composite text; qty advances only when a text contains '=', so slots
            // past the last filled one keep default values.
            this.TextCompositeWithoutListAndNumber = new ValueTuple<ushort, string, ushort, string>[shapeCollection.OfType<TextCompositeBase>().Count()];
            this.PositionsTextBase = new List<ushort>();
            this.PositionsTextCompositeBase = new List<ushort>();
            this.ListBaseMaxLength = new List<byte>();
            this.ListBaseOffset = new List<int>();

            // Each text's position is the previous one plus its length, e.g. "AB" and "CDE" land
            // at 32768 and 32770.
            foreach (TextBase txt in this.TextBase) //получение позиций всех текстов в рез меню IDT
            {
                this.PositionsTextBase.Add(counterIDT);
                this.ResultMenuFileAndDisplayIDT.Item1.Add(counterIDT, txt.Text);
                this.ResultMenuFileAndDisplayIDT.Item2.Add(txt.Number);

                counterIDT += (ushort)txt.Text.Length;
            }

            var qty = 0;

            // Example, signed text "U=_000V" with a template length of 3, counter 8, count 0:
            // display gets 8:"U=", 10:"_", 11:"000", 14:"V"; the file gets 0:"U="; counter ends at
            // 15.
            foreach (TextCompositeBase txt in this.TextCompositeBase) //получение позиций всех составных текстов, кол-во цифр числа, их значения
            {
                this.PositionsTextCompositeBase.Add(counter);

                string label = "";
                string numStr = "";
                string unitsStr = "";

                // Only the first '=' is handled, because the loop breaks once the units are
                // placed; a text without '=' adds nothing.
                for (int i = 0; i < txt.Text.Length; i++)
                {
                    if (txt.Text[i] != '=')
                    {
                        label += txt.Text[i];
                    }
                    else
                    {
                        label += '=';
                        string labelEven = label;
                        // File entries must cover whole 2-byte words, so an odd label gets a
                        // trailing blank.
                        labelEven = labelEven.Length % 2 == 0 ? labelEven : (labelEven + ' ');

                        this.ResultMenuDisplayOld.Add(counter, label);
                        this.ResultMenuDisplay.Item1.Add(counter, label);

                        this.ResultMenuDisplay.Item2.Add(txt.Number);

                        this.ResultMenuFile.Add(count, labelEven);
                        this.TextUshortCountResultMenuFile += (ushort)(labelEven.Length / 2);

                        // Word offset of the label in the file, halved from the byte offset.
                        this.TextCompositeWithoutListAndNumber[qty].Item1 = (ushort)(count / 2);
                        this.TextCompositeWithoutListAndNumber[qty].Item2 = labelEven;

                        counter += (ushort)(label.Length);
                        count += (ushort)(labelEven.Length);

                        // Signed: the underscore becomes its own display piece with 0 in Item2.
                        // The i++ steps over one character, the underscore, taken to follow the
                        // '='.
                        if (txt.Text.Contains('_') && txt.Sign)
                        {
                            numStr = "_";
                            this.ResultMenuDisplayOld.Add(counter, numStr);
                            this.ResultMenuDisplay.Item1.Add(counter, numStr);

                            this.ResultMenuDisplay.Item2.Add(0);

                            PositionsListTextCompositeBaseInResultMenuDisplay.Add(counter);
                            counter += (ushort)numStr.Length;
                            i++;
                        }
                        else if (txt.Text.Contains('_') && !txt.Sign)
                        {
                            counter++;
                            i++;
                        }

                        string t = String.Empty;
                        // The number is always a string of zeros of the template length; the
                        // digits in the text are skipped by index, not read.
                        for (int j = 0; j < txt.IdNumberTemplateLength; j++)
                        {
                            t += '0';
                        }

                        numStr = t;

                        // Leaves i on the last digit; the i++ below moves it to the first units
                        // character.
                        i += t.Length;

                        this.ResultMenuDisplayOld.Add(counter, numStr);
                        this.ResultMenuDisplay.Item1.Add(counter, numStr);

                        this.ResultMenuDisplay.Item2.Add(0);

                        this.Numbers.Add(counter, numStr);

                        counter += (ushort)(numStr.Length);
                        i++;

                        // Everything after the number is taken as the units string; no units
                        // become one blank, so they still take a place on the display and in the file.
                        for (int j = i; j < txt.Text.Length; j++)
                        {
                            unitsStr += txt.Text[j];
                        }
                        unitsStr = unitsStr.Length == 0 ? " " : unitsStr;

                        this.TextCompositeWithoutListAndNumber[qty].Item4 = unitsStr;
   
                        qty++;

                        // Units are stored once each in first-seen order, so the file holds one
                        // entry per distinct units string.
                        if (!this.UnitsMeasurement.Contains(unitsStr))
                        {
                            this.UnitsMeasurement.Add(unitsStr);
                        }

                        this.ResultMenuDisplayOld.Add(counter,unitsStr);
                        this.ResultMenuDisplay.Item1.Add(counter, unitsStr);

                        this.ResultMenuDisplay.Item2.Add(0);

                        counter += (ushort)(unitsStr.Length);
                        break;
                    }
                }
            }
            // Writes each distinct units string once and points NumberBase of every composite text
            // using it at that word offset; e.g. two texts with "V" share one entry.
            foreach (string str in this.UnitsMeasurement)
            {
                for (int i = 0; i < this.TextCompositeWithoutListAndNumber.Length; i++)
                {
                    if (this.TextCompositeWithoutListAndNumber[i].Item4 == str)
                    {
                        this.TextCompositeWithoutListAndNumber[i].Item3 = (ushort)(count / 2);
                    }
                }

                string l = str;
                l = l.Length % 2 == 0 ? l : (l + ' ');
                this.ResultMenuFile.Add(count, l);

                this.TextUshortCountResultMenuFile += (ushort)(l.Length / 2);
                count += (ushort)l.Length;
            }

            // Four bytes, the two words counted by FirstListUshortCountResultMenuFile.
            if (this.FirstListExist)
            {
                this.ResultMenuFile.Add(count, "+-  ");
                count += 4;
            }

            // Each list shows as "L" at its position, reserves MaxLength display characters and
            // writes its ResultString to the file.
            foreach (ListBase lb in this.ListBase) //пересчет кол-ва слов для резменю
            {
                this.ResultMenuDisplayOld.Add(counter, "L");
                this.ResultMenuDisplay.Item1.Add(counter, "L");

                this.ResultMenuDisplay.Item2.Add(lb.Number);
                PositionsListBaseInResultMenuDisplay.Add(counter);
                counter += lb.MaxLength;

                // When the template title matches, each of the four characters is parsed as a
                // decimal digit into a raw byte; byte.Parse throws on any non-digit.
                if (lb.ResultString.Length == 4 && lb.MaxLength == 1 && lb.Template.Title == "Список для цвета")
                {
                    byte[] ss = new byte[4];
                    for (int i = 0; i < lb.ResultString.Length; i++)
                    {
                        ss[i] = byte.Parse(lb.ResultString[i].ToString());
                    }
                    this.ResultMenuFile.Add(count, new ASCIIEncoding().GetString(ss));
                }
                else
                {
                    // Other lists must have a result string; an empty one stops GetInfo with an
                    // exception naming the list.
                    if (lb.ResultString.Length == 0)
                    {
                        throw new Exception($"Не заполнен {lb.Template.Title} под номером {lb.Number}.");
                    }
                    this.ResultMenuFile.Add(count, lb.ResultString);
                }
                    // Advances by the unpadded length, so an odd result string leaves the
                    // following offsets odd.
                    count += (ushort)lb.ResultString.Length;
            }
            // Fixed 4-byte block written once when any dynamic picture exists.
            if (this.ThirdListExist)
            {
                var str = new ASCIIEncoding();

                this.ResultMenuFile.Add(count, str.GetString(new byte[] { 2, 0, 1, 3 })); //8 байт = 2 слова 0х3  0х1  0х0   0x2

                count += 4;
            }
            var infoDynamic = new (ushort, ushort, ushort)[this.DynamicPictureBase.Count];
            ushort qty1 = 0;
            // Each picture shows its State as text and takes one display character; the position
            // is kept in InfoDynamic.
            foreach (DynamicPictureBase d in this.DynamicPictureBase)
            {
                ushort indexPos = counter;
                this.ResultMenuDisplayOld.Add(counter, d.State.ToString());
                this.ResultMenuDisplay.Item1.Add(counter, d.State.ToString());
                this.ResultMenuDisplay.Item2.Add(d.Number);
                PositionsListDynamicPictureBaseInResultMenuDisplay.Add(counter);
                counter++;

                infoDynamic[qty1].Item1 = d.Identity;
                infoDynamic[qty1].Item2 = indexPos;
                infoDynamic[qty1].Item3 = d.State;
                qty1++;
            }
            this.InfoDynamic = infoDynamic;

            /*
            * если количество см слов % 8 != 0 то дополняем списки нулями
            */
            int dopPad = (8 - (count / 2) % 8);
            // Rounds the file's word count up to a multiple of 8, e.g. 22 bytes, 11 words: 11 % 8
            // = 3, pad 5, total 16.
            dopPad = dopPad == 8 ? 0 : dopPad;
            this.ResultMenuUshortCount = (ushort)((count / 2) + dopPad);

            // One bit field per underscore position, list and dynamic picture.
            int countEl = this.PositionsListTextCompositeBaseInResultMenuDisplay.Count +
                          this.PositionsListBaseInResultMenuDisplay.Count +
                          this.PositionsListDynamicPictureBaseInResultMenuDisplay.Count;
            (ushort maska, ushort countEleme, ushort masEndLength, ushort posText, ushort address, ushort bitsCount, ushort skipBit)[] dataLists =
                new (ushort, ushort, ushort, ushort, ushort, ushort, ushort)[countEl];

            // Packing state: offset is the current 16-bit word, bPad its free bits, cBit the next
            // bit position, mask the last field's mask, bskip the bits left unused when a field
            // moves to the next word.
            ushort offset = 0x0;
            int bPad = 16; //кол-во бит незанятых 
            // Total budget of 64 bits, four 16-bit words, across all fields.
            int bMask = 64; //кол-во оставшихся битов в результ меню
            int mask = 0x0; //маска побитовая
            ushort bskip = 0; //кол-во пропущенных бит
            int cCount = 0;
            int cBit = 0;

            {
                // 2-bit fields: eight of them fill word 0 (masks 3, 12, … 3<<14, bPad down to 0);
                // the ninth moves to word 1 with mask 3, cBit 2, bPad 14.
                for (int i = 0; i < this.TextCompositeBaseWithList.Count; i++) //список составных текстов
                {
                    TextCompositeBase ellement = this.TextCompositeBaseWithList[i];

                    // mask is 0 only before the first field, which starts at bit 0.
                    if (mask == 0)
                    {
                        bPad -= 2;
                        mask = 3;
                        cBit += 2;
                    }
                    else
                    {
                        if (bPad >= 2)
                        {
                            bPad -= 2;
                            mask = 3 << cBit; //сдвиг на 1
                            cBit += 2;
                        }
                        else //сдвиг на 2
                        {
                            // The field does not fit, so it starts at bit 0 of the next word and
                            // the leftover bits are recorded.
                            bskip = (ushort)bPad;
                            bPad = 14;

                            cBit = 2;
                            offset++;

                            mask = 3;
                        }
                    }


                    dataLists[cCount].maska = (ushort)mask;
                    dataLists[cCount].countEleme = 4;
                    dataLists[cCount].masEndLength = 1;
                    // Indexed by i, so each signed composite text needs an underscore position
                    // from GetInfo's composite loop.
                    dataLists[cCount].posText = this.PositionsListTextCompositeBaseInResultMenuDisplay[i];
                    dataLists[cCount].address = offset;
                    dataLists[cCount].bitsCount = 2;
                    // skipBit is always stored as 0 for these lists, although bskip is computed.
                    dataLists[cCount].skipBit = 0;
                    bMask -= 2;
                    cCount++;
                }
                // Example: after two 2-bit fields (cBit 4, bPad 12), a list with BitCount 3 and 8
                // results gets mask 7<<4 = 0x70, cBit 7, bPad 9.
                for (int i = 0; i < this.ListBase.Count; i++)
                {
                    ListBase ellement = this.ListBase[i];
                    if (mask == 0)
                    {
                        bPad -= ellement.BitCount;
                        // The mask value is Result.Count - 1, shifted to the field's bit position.
                        mask = ellement.Result.Count - 1;
                        cBit = ellement.BitCount;
                        bskip = 0;
                    }
                    else
                    {
                        if (bPad >= ellement.BitCount)
                        {
                            bPad -= ellement.BitCount;
                            mask = (ellement.Result.Count - 1) << cBit; //сдвиг на 1
                            cBit += ellement.BitCount;
                            bskip = 0;
                        }
                        else //сдвиг на 2
                        {
                            // Unused bits at the end of the word count against the 64-bit budget
                            // here, as well as the field's own bits.
                            bskip = (ushort)bPad;
                            bMask -= bPad;
                            bPad = 16 - ellement.BitCount;

                            cBit = 0;
                            offset++;

                            mask = (ellement.Result.Count - 1) << cBit;
                            cBit += ellement.BitCount;
                        }
                    }
                    this.ListBaseMaxLength.Add(ellement.MaxLength);

                    dataLists[cCount].maska = (ushort)mask;
                    dataLists[cCount].countEleme = (ushort)ellement.Result.Count;
                    dataLists[cCount].masEndLength = ellement.MaxLength;
                    dataLists[cCount].posText = this.PositionsListBaseInResultMenuDisplay[i];
                    dataLists[cCount].address = offset;
                    dataLists[cCount].bitsCount = ellement.BitCount;
                    dataLists[cCount].skipBit = bskip;
                    bMask -= ellement.BitCount;
                    cCount++;
                }
                // Dynamic pictures take 2-bit fields packed the same way as signed composite
                // texts, continuing in the same word.
                for (int i = 0; i < this.DynamicPictureBase.Count; i++) // пересчет позиций из битов в байты
                {
                    DynamicPictureBase ellement = this.DynamicPictureBase[i];

                    if (mask == 0)
                    {
                        bPad -= 2;
                        mask = 3;
                        cBit += 2;
                        bskip = 0;
                    }
                    else
                    {
                        if (bPad >= 2)
                        {
                            bPad -= 2;
                            mask = 3 << cBit; //сдвиг на 1
                            cBit += 2;
                            bskip = 0;
                        }
                        else //сдвиг на 2
                        {
                            bskip = (ushort)bPad;
                            bMask -= bPad;
                            bPad = 14;

                            cBit = 2;
                            offset++;

                            mask = 3;
                        }
                    }


                    dataLists[cCount].maska = (ushort)mask;
                    dataLists[cCount].countEleme = 4;
                    dataLists[cCount].masEndLength = 1;
                    dataLists[cCount].posText = this.PositionsListDynamicPictureBaseInResultMenuDisplay[i];
                    dataLists[cCount].address = offset;
                    dataLists[cCount].bitsCount = 2;
                    dataLists[cCount].skipBit = bskip;
                    bMask -= 2;

                    cCount++;
                }
            }
            // Checked only after all lists are packed.
            if (bMask < 0)
            {
                throw new Exception("Недостаточно памяти в битой области.");
            }
            this.DataList = dataLists;
        #endregion [Help members]
        // Runs after packing; it reads only the buttons and fills InfoCommand.
        this.GetStringMenu();
            // The limit counts the characters of all display entries, not the counter, so reserved
            // list width and skipped underscores are not included.
            if (this.ResultMenuDisplay.Item1.Values.Sum(v => v.Length) > 200)
            {
                throw new Exception("Счетчик дошел до 200 символов – конец результирующего меню. Требуется уменьшить количество элементов на схеме.");
            }

            // numbers tracks Identity values already taken, so ForBlockIDE keeps collection order
            // without duplicates.
            var picacch = new List<PictureBase>();
            var numbers = new List<ushort>();
            foreach (Shape shape in shapeCollection)
            {
                PictureBase pic = shape as PictureBase;
                if (pic != null)
                {
                    if (!numbers.Contains(pic.Identity))
                    {
                        numbers.Add(pic.Identity);
                        picacch.Add(pic);
                    }
                }
            }
            this.ForBlockIDE = picacch;
        }

        /// <summary>
        /// Получить список кнопок
        /// </summary>
        private void GetStringMenu()
        {
            // Items in order: headings, command counts, command numbers, commands, command
            // indexes, button values.
            var commandInfo = (
                new List<string>(),
                new List<ushort>(),
                new List<List<string>>(),
                new List<List<string>>(),
                new List<ushort>(),
                new List<byte>()
                );

            foreach (var btn in this.ButtonBaseWithoutZeroCommand)
            {
                // A missing heading is stored as an empty string, so the lists stay aligned.
                commandInfo.Item1.Add(btn.Heading ?? "");
                commandInfo.Item2.Add((ushort)btn.CommandCount);
                commandInfo.Item3.Add(btn.CommandsNumbers);
                commandInfo.Item4.Add(btn.Commands);
                commandInfo.Item5.Add((ushort)btn.CommandIndex);
                commandInfo.Item6.Add(btn.Value);
            }

            this.InfoCommand = commandInfo;
        }

        /// <summary>
        /// For lengths 6 to 20 this returns 10 - length / 2 with integer division, e.g. 11 gives 5
        /// and 20 gives 0; any other length gives 8.
        /// </summary>
        public int GetPad(int length)
        {
            switch (length)
            {
                case 6:
                case 7: return 7;
                case 8:
                case 9: return 6;
                case 10:
                case 11: return 5;
                case 12:
                case 13: return 4;
                case 14:
                case 15: return 3;
                case 16:
                case 17: return 2;
                case 18:
                case 19: return 1;
                case 20: return 0;
                default: return 8;
            }
        }

        /// <summary>
        /// Returns the display position bound to the element's BindingNumber, searching display
        /// entries first and then plain texts; 0 when nothing matches.
        /// </summary>
        public ushort GetMenuResultPositionColor(Shape element)
        {
            ushort collor = 0;
            for (int i = 0; i < this.ResultMenuDisplay.Item1.Count; i++)
            {
                // Matches the i-th Item2 value with the i-th key, relying on Keys listing entries
                // in the order they were added. A BindingNumber of 0 matches the first entry
                // stored with 0, such as an underscore, number or units piece.
                if (ResultMenuDisplay.Item2[i] == element.BindingNumber)
                {
                    collor = this.ResultMenuDisplay.Item1.Keys.ToList()[i];
                    break;
                }
            }
            // A match among plain texts replaces any display match found above.
            for (int i = 0; i < this.ResultMenuFileAndDisplayIDT.Item1.Count; i++)
            {
                if (ResultMenuFileAndDisplayIDT.Item2[i] == element.BindingNumber)
                {
                    collor = this.ResultMenuFileAndDisplayIDT.Item1.Keys.ToList()[i];
                    break;
                }
            }
            return collor;
        }
    }
}
