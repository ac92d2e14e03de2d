/*
 * Reads one oscillogram out of the device's circular page memory and turns it into a CountingList.
 * StartRead works out how many 1024-word pages the record spans and writes the first page number.
 * Each successful write loads that page, and each loaded page is copied into _pages before the
 * next number is written, wrapping past FullOscSizeInPages. After the last page, the words are
 * stitched and rotated, and the CountingList is built before OscReadSuccessful is raised. StopRead
 * and ClearEvents only set a flag, which is checked when the next page arrives.
 */
namespace SYREDOR.MR902.Old.HelpClasses.Oscilloscope
{
    using System;
    using System.Collections.Generic;

    using SYREDOR.Devices.MemoryEntityClasses;
    using SYREDOR.Devices.Structures;
    using SYREDOR.MR902.Old.Structures.JournalStructures;
    using SYREDOR.MR902.Old.Structures.OscillogramStruct;

    public class OscPageLoader
    {
        /// <summary>
        /// Размер страницы осциллографа
        /// </summary>
        private const int PAGE_SIZE = 1024;

        /// <summary>
        /// Установить начальную страницу
        /// </summary>
        private readonly MemoryEntity<SetOscStartPageStruct> _setStartPage;

        /// <summary>
        /// Страница осциллограммы
        /// </summary>
        private readonly MemoryEntity<OscPage> _oscPage;

        /// <summary>
        /// Начальная страница
        /// </summary>
        private int _startPage;

        /// <summary>
        /// Конечная страница
        /// </summary>
        private int _endPage;
        
        /// <summary>
        /// Страницы осциллограммы
        /// </summary>
        private List<OscPage> _pages;

        /// <summary>
        /// Запись журнала
        /// </summary>
        private OscJournalStruct _journalStruct;

        /// <summary>
        /// Настойки осц-фа
        /// </summary>
        private OscOptionsStruct _oscOptions;

        /// <summary>
        /// Список подсчетов
        /// </summary>
        private CountingList _countingList;

        /// <summary>
        /// Нужно остановится
        /// </summary>
        private bool _needStop;

        /// <summary>
        /// Offset of the record's first word inside its first page (Point mod 1024).
        /// </summary>
        private int _startWordIndex;

        private int _pageCount;

        /// <summary>
        /// Record length in words (Len * SizeReference), the size of the stitched and rotated
        /// array.
        /// </summary>
        private int _resultLenInWords;

        public event Action PageRead;

        public event Action OscReadSuccessful;

        public event Action OscReadStopped;

        public OscPageLoader(MemoryEntity<SetOscStartPageStruct> setStartPage, MemoryEntity<OscPage> oscPage)
        {
            this._setStartPage = setStartPage;
     
            this._oscPage = oscPage;
         

            // Each page-number write that succeeds triggers the read of that page.
            this._setStartPage.AllWriteOk += this.LoadPage;
          

            this._oscPage.AllReadOk += HandlerHelper.CreateReadArrayHandler(this.PageReadOk);
         
        }

        /// <summary>
        /// Старт чтения осциллографа
        /// </summary>
        public void StartRead(OscJournalStruct journalStruct, OscOptionsStruct oscOptions)
        {
            this._needStop = false;

            this._oscOptions = oscOptions;
            this._journalStruct = journalStruct;


            this._startPage = journalStruct.OscStartIndex;

            //Page(i) = Oscillogram_Start_Address + (Oscillogram_Start_Index + i) mod Oscillogram_Full_Size,
            //где i = 0...(Length * iSize + oscStartPoint % 1024)/1024,
            //здесь Length — длина записи ОМП в мс, iSize — размер записи в словах, округленный вверх до 18

            this._startWordIndex = this._journalStruct.Point % PAGE_SIZE;

            // Example: Point 1000, Len 100 and SizeReference 18 give a start offset of 1000 and
            // 1800 words. Together that is 2800 words, so ceil(2800 / 1024) = 3 pages.
            this._resultLenInWords = this._journalStruct.Len * this._journalStruct.SizeReference;
            double doubleWordsCount = (this._resultLenInWords + this._startWordIndex);

            this._pageCount = (int) Math.Ceiling(doubleWordsCount/ PAGE_SIZE);
            // Exclusive end, which may run past the ring size; PageReadOk wraps the numbers.
            this._endPage = this._startPage + this._pageCount;
            this._pages = new List<OscPage>();
            this.WritePageNumber((ushort)this._startPage);
        }

        /// <summary>
        /// Остановка чтения осциллографа
        /// </summary>
        public void StopRead()
        {
            this._needStop = true;
        }

        private void OnRaiseOscReadStopped()
        {
            this.OscReadStopped?.Invoke();
        }

        private void OnRaiseOscReadSuccessful()
        {
            this.OscReadSuccessful?.Invoke();
        }

        private void OnRaisePageRead()
        {
            this.PageRead?.Invoke();
        }

        private void PageReadOk()
        {
            // A stop is honoured only when a page arrives: that page is discarded, no further page
            // is requested, and PageRead is not raised.
            if (this._needStop)
            {
                this.OnRaiseOscReadStopped();
            }
            else
            {
                this._pages.Add(this._oscPage.Value.Clone<OscPage>());
                this._startPage++;
                if (this._startPage < this._endPage)
                {
                    // Numbers past the end of the ring wrap to its start; with 64 pages, page 64
                    // is requested as 0.
                    if (this._startPage < this._oscOptions.FullOscSizeInPages)
                    {
                        this.WritePageNumber((ushort)this._startPage);
                    }
                    else
                    {
                        this.WritePageNumber((ushort)(this._startPage - this._oscOptions.FullOscSizeInPages));
                    }
                }
                else
                {
                    // The CountingList is built before OscReadSuccessful so its handlers can read
                    // it; PageRead follows both.
                    this.OscReadComplite();
                    this.OnRaiseOscReadSuccessful();
                }

                this.OnRaisePageRead();
            }
        }

        private void UshortArrayAddCountingList(List<ushort[]> destanationList, ushort[] sourseArray)
        {
            int oscSize = sourseArray.Length/18;
            for (int j = 0; j < oscSize; j++)
            {
                ushort[] doc = new ushort[18];
                Array.ConstrainedCopy(sourseArray, j * 18, doc, 0, 18);
                destanationList.Add(doc);
            }
        }

        /// <summary>
        /// Copies the first page from _startWordIndex, the middle pages whole and the last page
        /// only as far as needed. Continuing the example, that is 24 + 1024 + 752 = 1800 words.
        /// </summary>
        private void OscReadComplite()
        {
            ushort[] arrayValues = new ushort[this._resultLenInWords];

            ushort[] pageValue = this._pages[0].Words;
            int copyCount = 0;
            
            Array.ConstrainedCopy(pageValue, this._startWordIndex, arrayValues, copyCount, pageValue.Length - this._startWordIndex);
            copyCount += (pageValue.Length - this._startWordIndex);

            for (int i = 1; i < this._pages.Count-1; i++)
            {
                ushort[] pageVal = this._pages[i].Words;

                Array.ConstrainedCopy(pageVal, 0, arrayValues, copyCount, pageVal.Length);
                copyCount += pageVal.Length;
            }

            OscPage lastPage = this._pages[this._pages.Count - 1];
            Array.ConstrainedCopy(lastPage.Words, 0, arrayValues, copyCount, this._resultLenInWords - copyCount);

            // Words recorded before the trigger: (Len - After) * SizeReference.
            int offsetAfter = (this._journalStruct.Len - this._journalStruct.After) * this._journalStruct.SizeReference;
            int localAlarm;
            // Distance in words from the record start Point to the trigger address Begin in the
            // circular buffer, adding the loaded ring size when Begin lies before Point.
            if (this._journalStruct.Begin < _journalStruct.Point)
            {
                localAlarm = _journalStruct.Begin + _oscOptions.LoadedFullOscSizeInWords - _journalStruct.Point;
            }
            else
            {
                localAlarm = _journalStruct.Begin - _journalStruct.Point;
            }
            int shiftOffset = localAlarm - offsetAfter;
            if (shiftOffset < 0)
            {
                // A negative shift wraps by one record length.
                shiftOffset = shiftOffset + _journalStruct.Len * _journalStruct.SizeReference;
            }

            // Rotates left by shiftOffset, so the word at localAlarm lands at index offsetAfter.
            // With Len 100, After 20 and SizeReference 18, offsetAfter is 1440; Point 1000 and
            // Begin 2800 then give localAlarm 1800 and shiftOffset 360.
            ushort[] final = new ushort[_resultLenInWords];
            Array.ConstrainedCopy(arrayValues, shiftOffset, final, 0, arrayValues.Length - shiftOffset);
            Array.ConstrainedCopy(arrayValues, 0, final, final.Length - shiftOffset, shiftOffset);
            // CountingList splits the result into 18-word points.
            this._countingList = new CountingList(final, _journalStruct);

        }

        /// <summary>
        /// Запись начальной страницы
        /// </summary>
        private void WritePageNumber(ushort pageNumber)
        {
            this._setStartPage.Value.PageIndex = pageNumber;
            // The write's AllWriteOk handler, LoadPage, then reads the page.
            this._setStartPage.SaveStruct();
        }

        private void LoadPage(object sender) => this._oscPage.LoadStruct();

        /// <summary>
        /// Очистка событий
        /// </summary>
        public void ClearEvents()
        {
            this._setStartPage.AllWriteOk -= this.LoadPage;
            this._oscPage.AllReadOk -= HandlerHelper.CreateReadArrayHandler(this.PageReadOk);
            // Also requests a stop, as StopRead does.
            this._needStop = true;
        }

        /// <summary>
        /// Количество страниц
        /// </summary>
        public int PagesCount
        {
            get
            {
                // The ring size from the options given to the last StartRead, not the number of
                // pages this record spans.
                return this._oscOptions.GetOscSizeInPages;
            }
        }

        /// <summary>
        /// Результат подсчетов
        /// </summary>
        public CountingList CountingList
        {
            get
            {
                // Null until a read completes; each completed read replaces it.
                return this._countingList;
            }
        }
    }
}
