using System;
using System.Collections.Generic;
using System.Linq;
using SYREDOR.NShape;

namespace SYREDOR.Forms.BinFileGraphics
{
    public class BlockIDM
    {
        /// <summary>
        /// Уникальный номер блока
        /// </summary>
        public ushort Id { get; set; }
        /// <summary>
        /// Вычисляемый размер блока
        /// </summary>
        public int BlockSize { get; set; }
        /// <summary>
        /// Статьи описывающие меню
        /// </summary>
        public List<TypeArticle> Articles { get; set; }
        /// <summary>
        /// Меню картинки
        /// </summary>
        public List<TypeMenu> Menus { get; set; }
        /// <summary>
        /// Вычисляемый байт для размера
        /// </summary>
        public byte[] Reserv { get; set; }
        /// <summary>
        /// Позиция в файле;константа - сумма заголовка и диаграммы
        /// </summary>
        public string PositionInFile
        {
            // The section starts right after the file header and diagram block, so its position is
            // the sum of their two fixed sizes, shown in hex.
            get { return (BlockGM.BLOCK_SIZE + BlockIDD.BLOCK_SIZE).ToString("X"); }
        }
        /// <summary>
        /// Уникальный номер IDM в Hex
        /// </summary>
        public string IdHex
        {
            get { return this.Id.ToString("X"); }
        }

        public BlockIDM()
        {
            this.Articles = new List<TypeArticle>();
            this.Menus = new List<TypeMenu>();
        }
        /// <summary>
        /// Заполняет IDM данными, в зависимости от диаграммы
        /// </summary>
        /// <param name="shapeCollection"></param>
        /// <returns></returns>
        public BlockIDM GetValues(BinFileStruct binFile, int index, IShapeCollection shapeCollection, DiagramInformation info)
        {
            //Уникальный id IDM
            this.Id = (ushort)(0x100 + index);

            //Соответствие компонент файла
            //Главное меню 1
            int countMenu = 1;
            //Кнопки  меню = [n]
            int countButton = 1 + shapeCollection.OfType<ButtonBase>().Count((x) => x.StrNumber == 0);
            //Кнопки возврата => соответствуют статьям 1,2
            int resultCountButton = 1;
            //Tекstовые поля n
            int textCount = shapeCollection.OfType<ButtonBase>().Count((x) => x.StrNumber == 0);
            //Количество кнопок Selectable + 2*ListDynamicPictureBase = n
            List<byte> countResultSelect = shapeCollection.OfType<ButtonBase>().Where((btn) => btn.StrNumber == 0).OrderBy((btn) => btn.Value).Select((btn) => btn.CommandCount).ToList();
            //Количество кнопок Selectable + 2*ListDynamicPictureBase = n
            int countResultSelectR = shapeCollection.OfType<ButtonBase>().Where((btn) => btn.StrNumber == 0).Sum((btn) => btn.CommandCount+2);
            //Tекstовые поля динамические
            int dinamicCount = countResultSelectR;
            //Количество ButtonBase и всех его наследников, которые имеют кнопки пользователя
            int resKnopki = info.ButtonBaseStrNumbers.Count;

            //Размер IDM по количеству элементов
            int blockSize = (6 + countMenu * 8 + countButton * 20 + resultCountButton * 20 + info.TextCompositeCount * 16 + info.ListCount * 24
                + info.NumberCount * 16 + textCount * 20 + countResultSelectR * 20 + dinamicCount * 16 + resKnopki * 20) / 2;
            //Кратное 8 байтам
            int item2 = 8 - blockSize % 8;
            // The remainder is never zeroed here, unlike the buffer below, so a size already
            // divisible by 8 still gains a full 8.
            blockSize = blockSize + item2;
            //Вычисление буфера количества байт для выравнивания блока
            int resBuf = countResultSelect.Count*2*10 + (dinamicCount - (countResultSelect.Count * 2))*9;
            // Assumes two 10-unit strings per selectable button and 9 units for every other
            // dynamic text, then pads the total to a multiple of 8; a remainder of 0 adds nothing.
            item2 = 8 - resBuf % 8;
            item2 = item2 == 8 ? 0 : item2;
            resBuf = resBuf + item2;

            //заполнение информации по статьям
            binFile.IDM[index].Articles.Add(new TypeArticle()
            {
                Id = 0x3E9,
                Size = 0x10,
                Offset = blockSize + info.ResultMenuUshortCount + resBuf,
                Text = string.Format("Меню программы {0}", index + 1)
            });
            //Заполнение информации по статье главного меню
            
            binFile.IDM[index].Menus.Add(new TypeMenu()
            {
                Id = 0x3EA,
                StringsCount = (ushort)(countButton + resKnopki),
                Offset = (6 + countMenu * 8 + countButton * 20) / 2,
                Command = 0x00,
                Type = 1,
                Reserv = new byte[8]
            });

            //Заполнение данных по кнопкам главного меню
            List<TypeString> vs = binFile.IDM[index].Menus[0].Strings;
            vs.Add(new TypeString()
            {
                Id = 0x3EB,
                Count = (ushort)info.ResultMenuDisplay.Item1.Count,
                Offset = (6 + countMenu * 8 + countButton * 20 + resultCountButton * 20 + textCount * 20 + resKnopki * 20) / 2,
                AddressSubMenu = 0xFFFFFFFF,
                Reserv = new byte[8],
                Value = 0x00
            });
            //Создние кнопок глвного меню
            for (int i = 0; i < info.ButtonBaseStr.Count; i++)
            {

                    // AddressSubMenu counts down from uint.MaxValue by the button's string number,
                    // so string number 0 gives 0xFFFFFFFF and number 3 gives 0xFFFFFFFC.
                    binFile.IDM[index].Menus[0].Strings.Add(new TypeString()
                    {
                        Id = 0x3EB,
                        Count = (ushort)0,
                        Offset = 0,
                        AddressSubMenu = uint.MaxValue - info.ButtonBaseStrNumbers[i],
                        Reserv = new byte[8],
                        Value = info.ButtonBaseStr[i].Value
                    });
            }
            //Создание информации по текстам
            int position = 0;
            int countList = 0;
            int countTemplate = 0;
            int templateOffset = 4;
            int countPosition = 0;
            int countShowText = 0;
            foreach (TextCompositeBase comp in info.TextCompositeBase)
            {
                // Texts are read from ResultMenuDisplay in order through countShowText; each pass
                // of this loop uses two or three entries, so that dictionary's order must match
                // TextCompositeBase.
                binFile.IDM[index].Menus[0].Strings[0].Texts.Add(new TypeText()
                {
                    Id = 0x3EC,
                    Size = 0x08,
                    Offset = blockSize + info.TextCompositeWithoutListAndNumber[countPosition].Item1,
                    Count = (ushort)(info.ResultMenuDisplay.Item1.Values.ToList()[countShowText].Length % 2 == 0 ? info.ResultMenuDisplay.Item1.Values.ToList()[countShowText].Length : info.ResultMenuDisplay.Item1.Values.ToList()[countShowText].Length + 1),
                    Position = info.ResultMenuDisplay.Item1.Keys.ToList()[countShowText],
                    ShowCount = (ushort)info.ResultMenuDisplay.Item1.Values.ToList()[countShowText].Length,
                    Reserv = new byte[2],
                    Text = info.ResultMenuDisplay.Item1.Values.ToList()[countShowText]
                });
                // Advances by half the text length rounded up, so a 5-character text takes 3
                // ushort units.
                position = position + (info.ResultMenuDisplay.Item1.Values.ToList()[countShowText].Length % 2 == 0 ? info.ResultMenuDisplay.Item1.Values.ToList()[countShowText].Length / 2 : (info.ResultMenuDisplay.Item1.Values.ToList()[countShowText].Length + 1) / 2);
                countShowText++;
                // A composite with Sign set also takes a list entry from DataList and one extra
                // display text, so countList and countShowText move together.
                if (comp.Sign)
                {
                    //Создание информации по спискам
                    binFile.IDM[index].Menus[0].Strings[0].Lists.Add(new TypeList()
                    {
                        Id = 0x3ED,
                        Size = 0x0C,
                        Offset = blockSize + info.TextUshortCountResultMenuFile,
                        OffsetData = info.DataList[countList].Item5,
                        Mask = info.DataList[countList].Item1,
                        Count = info.DataList[countList].Item2,
                        StringSize = info.DataList[countList].Item3,
                        Position = info.DataList[countList].Item4,
                        Property = 0x00,
                        Reserv = new byte[2]
                    });
                    countList++;
                    // Same rounding as above, for the display text that goes with the list.
                    position = position + (info.ResultMenuDisplay.Item1.Values.ToList()[countShowText].Length % 2 == 0 ? info.ResultMenuDisplay.Item1.Values.ToList()[countShowText].Length / 2 : (info.ResultMenuDisplay.Item1.Values.ToList()[countShowText].Length + 1) / 2);
                    countShowText++;
                }
                //Создание информации по темплейтам
                binFile.IDM[index].Menus[0].Strings[0].Numbers.Add(new TypeNumber()
                {
                    Id = comp.IdNumberTemplate,
                    Size = 0x08,
                    OffsetData = templateOffset,
                    Position = info.Numbers.Keys.ToList()[countTemplate],
                    Property = 0x00,
                    Reserv = new byte[4]
                });
                // Each number template takes two units of template data, so offsets run 4, 6, 8
                // and so on.
                templateOffset = templateOffset + 2;
                countTemplate++;
                // Consumes the display entry for the number template before the trailing text is
                // read.
                position = position + (info.ResultMenuDisplay.Item1.Values.ToList()[countShowText].Length % 2 == 0 ? info.ResultMenuDisplay.Item1.Values.ToList()[countShowText].Length / 2 : (info.ResultMenuDisplay.Item1.Values.ToList()[countShowText].Length + 1) / 2);
                countShowText++;
                binFile.IDM[index].Menus[0].Strings[0].Texts.Add(new TypeText()
                {
                    Id = 0x3EC,
                    Size = 0x08,
                    Offset = blockSize + info.TextCompositeWithoutListAndNumber[countPosition].Item3,
                    Count = (ushort)(info.ResultMenuDisplay.Item1.Values.ToList()[countShowText].Length % 2 == 0 ? info.ResultMenuDisplay.Item1.Values.ToList()[countShowText].Length : info.ResultMenuDisplay.Item1.Values.ToList()[countShowText].Length + 1),
                    Position = info.ResultMenuDisplay.Item1.Keys.ToList()[countShowText],
                    ShowCount = (ushort)info.ResultMenuDisplay.Item1.Values.ToList()[countShowText].Length,
                    Reserv = new byte[2],
                    Text = info.ResultMenuDisplay.Item1.Values.ToList()[countShowText]
                });
                position = position + (info.ResultMenuDisplay.Item1.Values.ToList()[countShowText].Length % 2 == 0 ? info.ResultMenuDisplay.Item1.Values.ToList()[countShowText].Length / 2 : (info.ResultMenuDisplay.Item1.Values.ToList()[countShowText].Length + 1) / 2);
                countShowText++;
                countPosition++;
            }
            //Создаем списки внутри ListDynamicPictureBase
            int ListDynamicPictureBaseUshortCount = 0;
            // List entries continue from countList, so DataList must hold composite lists first,
            // then ListBase lists, then DynamicPictureBase lists.
            foreach (ListBase list in info.ListBase)
            {
                binFile.IDM[index].Menus[0].Strings[0].Lists.Add(new TypeList()
                {
                    Id = 0x3ED,
                    Size = 0x0C,
                    Offset = blockSize + info.TextUshortCountResultMenuFile + info.FirstListUshortCountResultMenuFile + ListDynamicPictureBaseUshortCount,
                    OffsetData = info.DataList[countList].Item5,
                    Mask = info.DataList[countList].Item1,
                    Count = info.DataList[countList].Item2,
                    StringSize = info.DataList[countList].Item3,
                    Position = info.DataList[countList].Item4,
                    Property = 0x00,
                    Reserv = new byte[2]
                });
                // Moves the next list's data past this one by Count times StringSize over 2; for
                // example 4 rows of 10 bytes advance 20 units.
                ListDynamicPictureBaseUshortCount = ListDynamicPictureBaseUshortCount + info.DataList[countList].Item2 * info.DataList[countList].Item3 / 2;
                countList++;
            }
            //Создаем списки внутри DynamicPictureBase
            foreach (DynamicPictureBase list in info.DynamicPictureBase)
            {
                // Every DynamicPictureBase list gets the same Offset, which sits after the text,
                // first and second list data.
                binFile.IDM[index].Menus[0].Strings[0].Lists.Add(new TypeList()
                {
                    Id = 0x3ED,
                    Size = 0x0C,
                    Offset = blockSize + info.TextUshortCountResultMenuFile + ((ushort)(info.FirstListUshortCountResultMenuFile + info.SecondListUshortCountResultMenuFile)),
                    OffsetData = info.DataList[countList].Item5,
                    Mask = info.DataList[countList].Item1,
                    Count = info.DataList[countList].Item2,
                    StringSize = info.DataList[countList].Item3,
                    Position = info.DataList[countList].Item4,
                    Property = 0x00,
                    Reserv = new byte[2]
                });
                countList++;
            }

            /////////////////////////////////////////////////////////////
            //Создание навигационных кнопок
            /////////////////////////////////////////////////////////////

            int CountBuf = 0;
            int CountBuf2 = 0;

            // Text for the navigation submenus starts after every fixed-size record counted in
            // blockSize, without the dynamic-text terms.
            int textOffset = (6 + countMenu * 8 + countButton * 20 + resultCountButton * 20 + textCount * 20 + info.TextCompositeCount * 16 + info.ListCount * 24 + info.NumberCount * 16 + resKnopki * 20) / 2;
            int OfssetFirtsBufMenu = 0;
            int OfssetSecondtBufMenu = 0;
            // Loops once per top-level button; countButton includes one extra, and
            // countResultSelect is ordered by Value, so index i assumes the same order as
            // InfoCommand.
            for (int i = 0; i < countButton-1; i++)
            {
                // Each submenu has a header line, a separator line and one line per command,
                // taking 10 units each.
                OfssetSecondtBufMenu = OfssetSecondtBufMenu + (2 + countResultSelect[i]) * 10;
                if (i != 0)
                {
                    // Moves the submenu start past the previous submenu's lines and their text
                    // records, 10 plus 8 units for each of its lines.
                    OfssetFirtsBufMenu = OfssetFirtsBufMenu + (countResultSelect[i-1] + 2) * 10 + (countResultSelect[i - 1] + 2) * 8;
                }
                // Adds a main-menu string that jumps to submenu i; its address is that submenu's
                // record position in ushort units.
                binFile.IDM[index].Menus[0].Strings.Add(new TypeString()
                {
                    Id = 0x3EB,
                    Count = 0,
                    Offset = 0,
                    AddressSubMenu = (uint)(6 + countMenu * 8 + 20 + i * 20) / 2,
                    Reserv = new byte[8],
                    Value = info.InfoCommand.Item6[i]
                });
                // Menus[i + 1] is this new submenu, because Menus[0] is the main menu added before
                // the loop.
                binFile.IDM[index].Menus.Add(
                    new TypeMenu()
                    {
                        Id = 0x3EA,
                        StringsCount = (ushort)(countResultSelect[i] + 2),
                        Offset = textOffset + OfssetFirtsBufMenu,
                        Command = (ushort)(0x20 + info.InfoCommand.Item5[i] - 1),
                        Type = 0x00,
                        Reserv = new byte[8]
                    }
                   );
                binFile.IDM[index].Menus[i + 1].Strings.Add(new TypeString()
                {
                    Id = 0x3EB,
                    Count = 1,
                    Offset = textOffset + OfssetSecondtBufMenu + CountBuf,
                    AddressSubMenu = 0,
                    Reserv = new byte[8]
                });
                // Each submenu string record takes 8 units, so the next string offset moves by 8.
                CountBuf = CountBuf + 0x08;
                binFile.IDM[index].Menus[i+1].Strings[0].Texts.Add(new TypeText()
                {
                    Id = 0x3EC,
                    Size = 0x08,
                    Offset = blockSize + info.ResultMenuUshortCount + CountBuf2,
                    Count = 20,
                    Position = 0,
                    ShowCount = 20,
                    Reserv = new byte[2],
                    Text = info.InfoCommand.Item1[i].PadLeft(info.InfoCommand.Item1[i].Length + info.GetPad(info.InfoCommand.Item1[i].Length), ' ').PadRight(20, ' ')
                });
                // A 20-character text takes 10 ushort units of text data.
                CountBuf2 = CountBuf2 + 0x0A;
                binFile.IDM[index].Menus[i+1].Strings.Add(new TypeString()
                {
                    Id = 0x3EB,
                    Count = 1,
                    Offset = textOffset + OfssetSecondtBufMenu + CountBuf,
                    AddressSubMenu = 0,
                    Reserv = new byte[8]
                });
                CountBuf = CountBuf + 0x08;
                binFile.IDM[index].Menus[i + 1].Strings[1].Texts.Add(new TypeText()
                {
                    Id = 0x3EC,
                    Size = 0x08,
                    Offset = blockSize + info.ResultMenuUshortCount + CountBuf2,
                    Count = 20,
                    Position = 0,
                    ShowCount = 20,
                    Reserv = new byte[2],
                    Text = "===================="
                });
                CountBuf2 = CountBuf2 + 0x0A;

                // Adds one line for each command of the button, with text padded to 18 characters.
                for (int j = 0; j < countResultSelect[i]; j++)
                {
                    string str = info.InfoCommand.Item4[i][j].PadRight(18, ' ') ;
                    binFile.IDM[index].Menus[i + 1].Strings.Add(new TypeString()
                    {
                        Id = 0x3EB,
                        Count = 1,
                        Offset = textOffset + OfssetSecondtBufMenu + CountBuf,
                        AddressSubMenu = 0,
                        Reserv = new byte[8]
                    });
                    CountBuf = CountBuf + 0x08;
                    // Strings[j + 2] matches this line because the header and separator take
                    // indices 0 and 1.
                    binFile.IDM[index].Menus[i + 1].Strings[j + 2].Texts.Add(new TypeText()
                    {
                        Id = 0x3EC,
                        Size = 0x08,
                        Offset = blockSize + info.ResultMenuUshortCount + CountBuf2,
                        Count = 18,
                        Position = 1,
                        ShowCount = 18,
                        Reserv = new byte[2],
                        Text = str != null ? str : ""
                    });
                    // An 18-character text takes 9 units, which matches the 9-unit lines assumed
                    // for resBuf.
                    CountBuf2 = CountBuf2 + 0x09;
                }
            }
            //Высчитываем размер IDM в зависимости от количества элементов в меню
            binFile.IDM[index].BlockSize = (binFile.IDM[index].Articles[0].Offset * 2 + 16);
            return this;
        }
    }

    public class TypeArticle
    {
        /// <summary>
        /// Уникальный id статьи
        /// </summary>
        public ushort Id { get; set; }
        /// <summary>
        /// Размер статьи
        /// </summary>
        public ushort Size { get; set; }
        /// <summary>
        /// Сдвиг от начала блока IDM
        /// </summary>
        public int Offset { get; set; }
        /// <summary>
        /// Текст в статье
        /// </summary>
        public string Text { get; set; }
        /// <summary>
        /// Позиция блока статьи в IDM
        /// </summary>
        public int PositionInBlockIDM { get; set; }
        /// <summary>
        /// Позиция в файле;константа - сумма заголовка и диаграммы
        /// </summary>
        public int PositionInFile { get; set; }
        /// <summary>
        /// Uникальный номер статьи в Hex для вывода в документ
        /// </summary>
        public string IdHex 
        {
            get { return this.Id.ToString("X"); }
        }
        /// <summary>
        /// Смещение
        /// </summary>
        public string OffsetHex
        {
            get { return this.Offset.ToString("X"); }
        }
        /// <summary>
        /// Смещение в байтах
        /// </summary>
        public string OffsetHexByte
        {
            // Offsets are kept in 2-byte units, so bytes are Offset times 2; for example 0x10
            // gives 0x20.
            get { return (this.Offset*2).ToString("X"); }
        }

    }

    public class TypeMenu
    {
        /// <summary>
        /// Уникальный id меню
        /// </summary>
        public ushort Id { get; set; }
        /// <summary>
        /// Количество строк с данными
        /// </summary>
        public ushort StringsCount { get; set; }
        /// <summary>
        /// Смещение до первой строки в ushort IDM
        /// </summary>
        public int Offset { get; set; }
        /// <summary>
        /// Не используется в текущей версии ПО
        /// </summary>
        public ushort Command { get; set; }
        /// <summary>
        /// Не используется в текущей версии ПО
        /// </summary>
        public ushort Type { get; set; }
        /// <summary>
        /// Вычисляемый байт для размера
        /// </summary>
        public byte[] Reserv { get; set; }
        /// <summary>
        /// Позиция блока статьи в IDM
        /// </summary>
        public int PositionInBlockIDM { get; set; }

        /// <summary>
        /// Uникальный номер меню в Hex для вывода в документ
        /// </summary>
        public string IdHex
        {
            get { return this.Id.ToString("X"); }
        }
        /// <summary>
        /// Смещение
        /// </summary>
        public string OffsetHex
        {
            get { return this.Offset.ToString("X"); }
        }
        /// <summary>
        /// Смещение в байтах
        /// </summary>
        public string OffsetHexByte
        {
            get { return (this.Offset * 2).ToString("X"); }
        }
        //containers
        /// <summary>
        /// Контейнер строк меню
        /// </summary>
        public List<TypeString> Strings { get; set; }

        public TypeMenu()
        {
            this.Strings = new List<TypeString>();
        }
    }

    public class TypeString
    {
        /// <summary>
        /// Уникальный id строки меню
        /// </summary>
        public ushort Id { get; set; }
        /// <summary>
        /// Количество отображаемых объектов на экране
        /// </summary>
        public ushort Count { get; set; }
        /// <summary>
        /// Смещение до первого объекта на экране в ushort IDM
        /// </summary>
        public int Offset { get; set; }
        /// <summary>
        /// Если объект является кнопкой перехода, то в нем указывается смещение до другого меню (или пунта меня главного меню), а если кнопкой перехода не является, то в этом поле указано значение 0xFFFFFFFFFF
        /// так же если кнопка является кнопкой перехода, то в этом поле указывается смещение переходимого меню и номер пункта в этом меню по формуле: (смещение меню* 2)+(номер пункта)
        /// </summary>
        public uint AddressSubMenu { get; set; }
        /// <summary>
        /// Смещение до подменю в байтах
        /// </summary>
        public string AddressSubMenuHexByte
        {
            // AddressSubMenu is in 2-byte units; doubling it gives the byte address.
            get { return (this.AddressSubMenu * 2).ToString("X"); }
        }
        /// <summary>
        /// Не используется в текущей версии ПО
        /// </summary>
        public byte[] Reserv { get; set; }
        /// <summary>
        /// Позиция блока статьи в IDM
        /// </summary>
        public int PositionInBlockIDM { get; set; }

        /// <summary>
        /// Uникальный номер строки меню в Hex для вывода в документ
        /// </summary>
        public string IdHex
        {
            get { return this.Id.ToString("X"); }
        }
        /// <summary>
        /// Смещение
        /// </summary>
        public string OffsetHex
        {
            get { return this.Offset.ToString("X"); }
        }
        /// <summary>
        /// Смещение в байтах
        /// </summary>
        public string OffsetHexByte
        {
            get { return (this.Offset * 2).ToString("X"); }
        }
        /// <summary>
        /// Кнопка управления
        /// </summary>
        public byte Value { get; set; }
        //containers
        /// <summary>
        /// Контейнер текста
        /// </summary>
        public List<TypeText> Texts { get; set; }
        /// <summary>
        /// Контейнер списков
        /// </summary>
        public List<TypeList> Lists { get; set; }
        /// <summary>
        /// Контейнер темплейтов
        /// </summary>
        public List<TypeNumber> Numbers { get; set; }
        /// <summary>
        /// Меню
        /// </summary>
        public TypeMenu Menu { get; set; }

        public TypeString()
        {

            this.Texts = new List<TypeText>();
            this.Lists = new List<TypeList>();
            this.Numbers = new List<TypeNumber>();
        }
    }

    public class TypeText
    {
        /// <summary>
        /// Уникальный id текста
        /// </summary>
        public ushort Id { get; set; }
        /// <summary>
        /// Размер в байтах
        /// </summary>
        public ushort Size { get; set; }
        /// <summary>
        /// Смещение ushort
        /// </summary>
        public int Offset { get; set; }
        /// <summary>
        /// Количество байтов отображение на экране вычисляемо количеству символов в строке
        /// </summary>
        public ushort Count { get; set; }
        /// <summary>
        /// Позиция курсора при вводе
        /// </summary>
        public ushort Position { get; set; }
        /// <summary>
        /// Количество отображения (Дублирует предыдущее поле)
        /// </summary>
        public ushort ShowCount { get; set; }
        /// <summary>
        /// Байт выровнивания по 4 байта
        /// </summary>
        public byte[] Reserv { get; set; }

        /// <summary>
        /// Uникальный номер строки меню в Hex для вывода в документ
        /// </summary>
        public string IdHex
        {
            get { return this.Id.ToString("X"); }
        }
        /// <summary>
        /// Смещение
        /// </summary>
        public string OffsetHex
        {
            get { return this.Offset.ToString("X"); }
        }
        /// <summary>
        /// Смещение в байтах
        /// </summary>
        public string OffsetHexByte
        {
            get { return (this.Offset*2).ToString("X"); }
        }
        /// <summary>
        /// Позиция блока статьи в файле
        /// </summary>
        public int PositionInFile { get; set; }
        /// <summary>
        /// Позиция блока статьи в IDM
        /// </summary>
        public int PositionInBlockIDM { get; set; }
        /// <summary>
        /// Текст для ввода пользователем
        /// </summary>
        public string Text { get; set; }
    }

    public class TypeList
    {
        /// <summary>
        /// Уникальный id списка
        /// </summary>
        public ushort Id { get; set; }
        /// <summary>
        /// Размер в байтах
        /// </summary>
        public ushort Size { get; set; }
        /// <summary>
        /// Смещение ushort
        /// </summary>
        public int Offset { get; set; }
        /// <summary>
        /// Смещение ushort
        /// </summary>
        public int OffsetData { get; set; }
        /// <summary>
        /// Маска
        /// </summary>
        public ushort Mask { get; set; }
        /// <summary>
        /// Количество строк списка
        /// </summary>
        public ushort Count { get; set; }
        /// <summary>
        /// размер строки с учетом выравнивания
        /// </summary>
        public ushort StringSize { get; set; }
        /// <summary>
        /// Не определен
        /// </summary>
        public ushort Position { get; set; }
        /// <summary>
        /// Красный фон списка
        /// </summary>
        public ushort Property { get; set; }
        /// <summary>
        /// Байт выровнивания по 4 байта
        /// </summary>
        public byte[] Reserv { get; set; }
        /// <summary>
        /// Uникальный номер строки меню в Hex для вывода в документ
        /// </summary>
        public string IdHex
        {
            get { return this.Id.ToString("X"); }
        }
        /// <summary>
        /// Смещение
        /// </summary>
        public string OffsetHex
        {
            get { return this.Offset.ToString("X"); }
        }
        /// <summary>
        /// Смещение в байтах
        /// </summary>
        public string OffsetHexByte
        {
            get { return (this.Offset * 2).ToString("X"); }
        }
        /// <summary>
        /// Варианты выборки
        /// </summary>
        public List<string> Items { get; set; }
        /// <summary>
        /// Позиция блока статьи в IDM
        /// </summary>
        public int PositionInBlockIDM { get; set; }
        /// <summary>
        /// Позиция блока статьи в файле
        /// </summary>
        public int PositionInFile { get; set;}
    }

    public class TypeNumber
    {
        /// <summary>
        /// Уникальный id темплейта
        /// </summary>
        public ushort Id { get; set; }
        /// <summary>
        /// Размер в байтах
        /// </summary>
        public ushort Size { get; set; }
        /// <summary>
        /// Смещение ushort
        /// </summary>
        public int OffsetData { get; set; }
        /// <summary>
        /// Не определен
        /// </summary>
        public ushort Position { get; set; }
        /// <summary>
        /// Не определен
        /// </summary>
        public ushort Property { get; set; }
        /// <summary>
        /// Байт выровнивания по 4 байта
        /// </summary>
        public byte[] Reserv { get; set; }
        /// <summary>
        /// Значение числа от 0 до 65535 
        /// </summary>
        public double Value { get; set; }
        /// <summary>
        /// Uникальный номер строки меню в Hex для вывода в документ
        /// </summary>
        public string IdHex
        {
            get { return this.Id.ToString("X"); }
        }
        /// <summary>
        /// Позиция блока статьи в IDM
        /// </summary>
        public int PositionInBlockIDM { get; set; }
        /// <summary>
        /// Позиция блока статьи в файле
        /// </summary>
        public int PositionInFile { get; set; }
    }
}
