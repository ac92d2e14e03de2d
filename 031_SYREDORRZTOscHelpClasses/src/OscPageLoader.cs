using System;
using System.Collections.Generic;
using System.Linq;
using SYREDOR.Devices.MemoryEntityClasses;
using static Unicon.Common.Connection.Common;
using SYREDOR.RZT.Configuration.Structures;
using SYREDOR.RZT.Osc.Structures;
using SYREDOR.Devices.Structures;
using SYREDOR.RZT.Measuring.NewFormat;

namespace SYREDOR.RZT.Osc.HelpClasses
{
    public class OscPageLoader
    {
        #region Константы

        /// <summary>
        /// Размер осц. страницы в БШ
        /// </summary>
        private const int PAGE_SIZE = 1024;
        /// <summary>
        /// полный объем осциллограмм в словах
        /// </summary>
        public const int FULL_OSC_SIZE_IN_WORDS = 55295; //полный объем осциллограмм в словах
        /// <summary>
        /// Объем осциллограмм в страницах
        /// </summary>
        public const int FULL_OSC_SIZE_IN_PAGES = 54;

        #endregion

        #region Память

        /// <summary>
        /// Номер начальной страницы осциллограмм
        /// </summary>
        private readonly MemoryEntity<OneWordStruct> _setStartPage;
        /// <summary>
        /// Текущая страница осциллограммы
        /// </summary>
        private readonly MemoryEntity<OscPage> _oscPage;

        #endregion
        
        #region Локальные переменные

        /// <summary>
        /// Начальная стрtница чтения осциллограммы
        /// </summary>
        private int _startPage;
        /// <summary>
        /// Конечная страница
        /// </summary>
        private int _endPage;
        /// <summary>
        /// Лист страниц осциллограммы по 1024 слова
        /// </summary>
        private List<ushort[]> _pages;
        /// <summary>
        /// Осциллография к скачиванию
        /// </summary>
        private OscJournalStruct _journalStruct;
        /// <summary>
        /// Информация об осциллографе с датами пусков и количеством каналов
        /// </summary>
        private CountingList _countingList;
        /// <summary>
        /// Необходимо остановить чтение
        /// </summary>
        private bool _needStop;
        /// <summary>
        /// Количество слов в массиве осцилограммы
        /// </summary>
        private int _resultLenInWords;
        /// <summary>
        /// Количество слов в начальной странице
        /// </summary>
        private int _startWordIndex;
        /// <summary>
        /// Количество страниц для чтения
        /// </summary>
        private int _pageCount;
        /// <summary>
        /// Конфигурация осциллограммы
        /// </summary>
        private MeasuringConfigStruct _oscOptions;
        private RztDevice _device;

        #endregion
        
        public event Action PageRead;
        public event Action OscReadSuccessful;
        public event Action OscReadStopped;

        #region Св-ва

        /// <summary>
        /// Массив осциллограммы по затребованным страницам
        /// </summary>
        public ushort[] ResultArray { get; private set; }
        #endregion

        public OscPageLoader(RztDevice device)
        {
            _device = device;
            _setStartPage = device.SetStartPage;
            _oscPage = device.OscPage;

            // Each page-number write is followed by a page read. Each completed read calls
            // PageReadOk, which writes the next number.
            this._setStartPage.AllWriteOk += o => _oscPage.LoadStruct();
            this._oscPage.AllReadOk += HandlerHelper.CreateReadArrayHandler(this.PageReadOk);
        }
        /// <summary>
        /// Вызываем чтении осциллограммы
        /// </summary>
        /// <param name="journalStruct">Запись журнала осциллограммы, которую надо считать</param>
        /// <param name="oscOptions">Конфигурация осциллограммы</param>
        public void StartRead(OscJournalStruct journalStruct, MeasuringConfigStruct oscOptions)
        {
            this._oscOptions = oscOptions;
            this._needStop = false;
            this._journalStruct = journalStruct;
            this._startPage = journalStruct.OscStartIndex;
            // Offset of the first recording word within its page. For example, Point = 2100 gives
            // 2100 % 1024 = 52.
            this._startWordIndex = this._journalStruct.Point % PAGE_SIZE;
            this._resultLenInWords = this._journalStruct.Len * this._journalStruct.SizeReference;
            double d = this._resultLenInWords + this._startWordIndex;
            // Pages are counted from the start of the first page, so the leading offset is
            // included. For example, 5000 words plus an offset of 52 gives Ceiling(5052 / 1024) =
            // 5 pages.
            this._pageCount = (int) Math.Ceiling(d/1024);
            // _endPage may reach past FULL_OSC_SIZE_IN_PAGES. Wrapping is handled as each page
            // number is written.
            this._endPage = this._startPage + this._pageCount;
            this._pages = new List<ushort[]>();
            // Writing the page number triggers the page read through the AllWriteOk handler set in
            // the constructor, which then drives the chain.
            WritePageNumber((ushort) this._startPage);
        }
        /// <summary>
        /// Остановка чтения осциллограммы
        /// </summary>
        public void StopRead()
        {
            this._needStop = true;
        }
        /// <summary>
        /// Сообщаем об остановке чтения
        /// </summary>
        private void OnRaiseOscReadStopped()
        {
            OscReadStopped?.Invoke();
        }
        /// <summary>
        /// Сообщаем об окончании чтения
        /// </summary>
        private void OnRaiseOscReadSuccessful()
        {
            OscReadSuccessful?.Invoke();
        }
        /// <summary>
        /// Сообщаем о считанной странице
        /// </summary>
        private void OnRaisePageRead()
        {
            PageRead?.Invoke();
        }

        /// <summary>
        /// Вызывается при успешном чтении страницы осциллограммы
        /// </summary>
        private void PageReadOk()
        {
            // When a stop is requested, the next completed page ends the read. Nothing more is
            // written, so no further pages are requested.
            if (this._needStop) OnRaiseOscReadStopped();
            else
            {
                // Page 53 is the last page of the store, and its final word is dropped before the
                // page is kept, so page lengths are not all equal.
                this._pages.Add(this._startPage == 53 ? this._oscPage.Value.Words.Take(this._oscPage.Value.Words.Length - 1).ToArray() : this._oscPage.Value.Words);
                this._startPage++;
                if (this._startPage < this._endPage)
                {
                    // Past the last page, numbering wraps to zero. With FULL_OSC_SIZE_IN_PAGES =
                    // 54, the read after page 53 requests page 0.
                    if (this._startPage < FULL_OSC_SIZE_IN_PAGES) WritePageNumber((ushort)this._startPage);
                    else WritePageNumber((ushort)(this._startPage - FULL_OSC_SIZE_IN_PAGES));
                }
                else 
                {
                    // The array must be built before OscReadSuccessful fires, so that handlers can
                    // read CountingList.
                    OscReadComplite();
                    OnRaiseOscReadSuccessful();
                }
                // PageRead is raised after the final page as well, following the success event.
                OnRaisePageRead();
            }
        }
        /// <summary>
        /// Обработка считанной осциллограммы в один большой массив
        /// </summary>
        private void OscReadComplite()
        {
            ushort[] resultArr = new ushort[_resultLenInWords];
            int destinationIndex = 0;
            ushort[] firstPage = _pages[0];

            #region Первая страница

            // When Begin is behind Point, one word fewer is taken from the first page, matching
            // the shorter page copied by the wrapping branch.
            if (_journalStruct.Begin < _journalStruct.Point)
            {
                Array.ConstrainedCopy(firstPage, this._startWordIndex, resultArr, destinationIndex, firstPage.Length - this._startWordIndex - 1); 
                destinationIndex += firstPage.Length - this._startWordIndex - 1;
            }
            else
            {
                Array.ConstrainedCopy(firstPage, this._startWordIndex, resultArr, destinationIndex, firstPage.Length - this._startWordIndex);
                destinationIndex += firstPage.Length - this._startWordIndex;
            }

            #endregion

            #region Остальные страницы кроме последней

            for (int i = 1; i < this._pages.Count - 1; i++)
            {
                ushort[] temp = this._pages[i];
                Array.ConstrainedCopy(temp, 0, resultArr, destinationIndex, temp.Length);
                destinationIndex += temp.Length;
            }
            #endregion
            
            #region Последняя страница

            ushort[] lastPage = this._pages[this._pages.Count - 1];
            // The last page fills only what remains of _resultLenInWords, so any unused words at
            // its end are ignored.
            Array.ConstrainedCopy(lastPage, 0, resultArr, destinationIndex, this._resultLenInWords - destinationIndex);

            #endregion
            
            // Words recorded before the After part. With Len = 100, After = 40 and SizeReference =
            // 8 this is 480 words.
            int lenOfNotAfterPartInWords = (this._journalStruct.Len - this._journalStruct.After) * this._journalStruct.SizeReference;
            int begin;
            if (_journalStruct.Begin < _journalStruct.Point)
            {
                // Begin is behind Point, so the distance is measured across the end of the
                // circular store of FULL_OSC_SIZE_IN_WORDS words.
                begin = this._journalStruct.Begin + OscPageLoader.FULL_OSC_SIZE_IN_WORDS - this._journalStruct.Point;
            }
            else
            {
                begin = this._journalStruct.Begin - this._journalStruct.Point ;
            }
            //смещение на указатель 'old_Begin' относительно нулевого счета
            int shiftingIndex = begin - lenOfNotAfterPartInWords;
            // A negative offset is brought back into range by adding the full recording length in
            // words, keeping it inside resultArr.
            if (shiftingIndex < 0)
            {
                shiftingIndex += this._journalStruct.Len * this._journalStruct.SizeReference;
            }
            ushort[] result = new ushort[_resultLenInWords];
            // Rotates the joined buffer left by shiftingIndex so that the word at shiftingIndex
            // becomes index 0 and the words before it move to the end. Both copies together fill
            // exactly _resultLenInWords words.
            Array.ConstrainedCopy(resultArr, shiftingIndex, result, 0, resultArr.Length - shiftingIndex);
            Array.ConstrainedCopy(resultArr, 0, result, result.Length - shiftingIndex, shiftingIndex);
            // Firmware 1.1 and later uses a size of 8 for CountingList. Earlier versions use 40.
            double a = VersionConverter(this._device.DeviceVersion);
            int size = 0;
            if (a >= 1.1) size = 8;
            else size = 40;
            
            this._countingList = new CountingList(result, this._journalStruct, this._oscOptions, size);
        }
        /// <summary>
        /// Запись номера страницы для чтения
        /// </summary>
        private void WritePageNumber(ushort pageNumber)
        {
            this._setStartPage.Value = new OneWordStruct(pageNumber);
            this._setStartPage.SaveStruct6();
        }
        /// <summary>
        /// Valid only after StartRead has been called. It is the number of pages for the current
        /// read, used for progress reporting.
        /// </summary>
        public int PagesCount
        {
            get { return _pageCount; }
        }
        /// <summary>
        /// Список данных об осциллоргамме (вкл. индексация осциллограммы, кол-во каналов)
        /// </summary>
        public CountingList CountingList
        {
            get { return this._countingList; }
        }

    }
}
