/*
 * Reads one oscillogram out of a ring of 52 pages of 1024 words, one page per write–read round
 * trip. StartRead works out the first page, the word offset within it, the record length in words
 * and the page count, then writes the first page number. Each successful write loads that page;
 * PageReadOk stores it and writes the next number, wrapping to page 0 after page 51. After the
 * last page, the pages are joined, cut to the record length, rotated and wrapped in a
 * CountingList, and OscReadSuccessful fires. StopRead takes effect when the next page arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Devices.Structures;
using SYREDOR.MR600.New.Configuration.ConfigStruct;
using SYREDOR.MR600.New.Structs.JournalStructs;

namespace SYREDOR.MR600.New.HelpClasses.Osc
{
    public class OscPageLoader
    {
        /// <summary>
        /// Размер страницы в словах
        /// </summary>
        private const int PAGE_SIZE = 1024;

        /// <summary>
        /// Equals 52 × 1024 − 3, the ring size once the three words dropped from the last page are
        /// left out.
        /// </summary>
        public const int FULL_OSC_SIZE_IN_WORDS = 53245;
        public const int FULL_OSC_SIZE_IN_PAGES = 52;

        private readonly MemoryEntity<OneWordStruct> _setStartPage;
        private readonly MemoryEntity<OscPage> _oscPage;

        private int _startPage;
        private int _endPage;
        private List<ushort[]> _pages;

        private OscJournalStruct _journalStruct;

        private CountingList _countingList;

        private bool _needStop;
        private int _startWordIndex;

        private int _pageCount;
        private int _resultLenInWords;
        private RomMeasuringStruct _oscOptions;

        public event Action PageRead;
        public event Action OscReadSuccessful;
        public event Action OscReadStopped;

        public OscPageLoader(MemoryEntity<OneWordStruct> setStartPage, MemoryEntity<OscPage> oscPage)
        {
            this._setStartPage = setStartPage;
            this._oscPage = oscPage;

            // Each accepted page-number write immediately loads that page, which chains the read
            // loop.
            this._setStartPage.AllWriteOk += HandlerHelper.CreateReadArrayHandler(this._oscPage.LoadStruct);

            this._oscPage.AllReadOk += HandlerHelper.CreateReadArrayHandler(this.PageReadOk);
            // A page that cannot be read, or its number written, ends the read.
            this._setStartPage.AllWriteFail += HandlerHelper.CreateReadArrayHandler(this.OnRaiseOscReadStopped);
            this._oscPage.AllReadFail += HandlerHelper.CreateReadArrayHandler(this.OnRaiseOscReadStopped);
        }

        public void StartRead(OscJournalStruct journalStruct, RomMeasuringStruct oscOptions)
        {
            this._oscOptions = oscOptions;
            this._needStop = false;

            this._journalStruct = journalStruct;
            this._startPage = journalStruct.OscStartIndex;

            // Example: Point 2050 gives a start offset of 2 words. Len 1000 and SizeReference 5
            // give 5000 words, and ceil(5002 / 1024) gives 5 pages.
            this._startWordIndex = this._journalStruct.Point % PAGE_SIZE;
            this._resultLenInWords = this._journalStruct.Len * this._journalStruct.SizeReference;
            double t = this._resultLenInWords + this._startWordIndex;
            this._pageCount = (int) Math.Ceiling(t / PAGE_SIZE);
            // With start page 48 and 5 pages, the sum 53 passes 51. The count is then redone with
            // three more words, ceil(5005 / 1024), which is still 5.
            if (this._startPage + this._pageCount > FULL_OSC_SIZE_IN_PAGES - 1)
            {
                // The last ring page holds three words fewer, so they are counted in when it is crossed.
                this._pageCount = (int) Math.Ceiling((t + 3) / PAGE_SIZE);
            }
            // _endPage can exceed 52. Page numbers at or past 52 are reduced by 52 when written.
            this._endPage = this._startPage + this._pageCount;

            _pages = new List<ushort[]>();

            this.WritePageNumber((ushort)_startPage);
        }

        public void StopRead()
        {
            this._needStop = true;
        }

        void OnRaiseOscReadStopped()
        {
            this.OscReadStopped?.Invoke();
        }
        void OnRaiseOscReadSuccessful()
        {
            this.OscReadSuccessful?.Invoke();
        }

        void OnRaisePageRead()
        {
            this.PageRead?.Invoke();
        }

        private void PageReadOk()
        {
            // A stop request is only noticed when a page arrives. That page is discarded and no
            // further page number is written.
            if (this._needStop)
            {
                this.OnRaiseOscReadStopped();
            }
            else
            {
                // Page 51 is stored without its last three words. The check uses the unwrapped
                // page counter, which reaches 51 at most once per read.
                this._pages.Add(_startPage == (FULL_OSC_SIZE_IN_PAGES - 1 )
                    ? _oscPage.Value.Words.Take(this._oscPage.Value.Words.Length - 3).ToArray()
                    : _oscPage.Value.Words);

                this._startPage++;
                if (_startPage < _endPage)
                {
                    if (_startPage < FULL_OSC_SIZE_IN_PAGES)
                        this.WritePageNumber((ushort)_startPage);
                    else
                        this.WritePageNumber((ushort)(_startPage - FULL_OSC_SIZE_IN_PAGES));
                }
                else
                {
                    this.OscReadComplite();
                    this.OnRaiseOscReadSuccessful();
                }
                // PageRead fires after every stored page, including the last one, where it follows
                // OscReadSuccessful.
                this.OnRaisePageRead();
            }
        }

        private void OscReadComplite()
        {
            // Continuing the example for pages 48 to 52: page 48 gives 1022 words from offset 2,
            // pages 49 and 50 give 1024 each and page 51 gives 1021. The last page supplies only
            // the remaining 909 words to reach 5000.
            var result = new ushort[_resultLenInWords];
            var firstPage = _pages[0];

            int count = 0;
            Array.ConstrainedCopy(firstPage, _startWordIndex, result, count, firstPage.Length - _startWordIndex);
            count += firstPage.Length - _startWordIndex;

            for (int i = 1; i < _pages.Count - 1; i++)
            {
                var page = _pages[i];
                Array.ConstrainedCopy(page, 0, result, count, page.Length);
                count += page.Length;
            }

            var lastPage = _pages[_pages.Count - 1];
            Array.ConstrainedCopy(lastPage, 0, result, count, _resultLenInWords - count);
            // P2 is the Alarm sample index converted to words.
            var P2 = (_journalStruct.Len - _journalStruct.After) * _journalStruct.SizeReference;
            int deltaP;
            // deltaP is the forward ring distance in words from Point to Begin, adding the ring
            // size when Begin lies before Point. For example, Point 2050 and Begin 6050 give 4000.
            if (_journalStruct.Begin < _journalStruct.Point)
            {
                deltaP = _journalStruct.Begin + FULL_OSC_SIZE_IN_WORDS - _journalStruct.Point;
            }
            else
            {
                deltaP = _journalStruct.Begin - _journalStruct.Point;
            }

            // Word P1 of the joined data becomes the first word of the result. In the example,
            // After 200 gives P2 4000 and P1 0, so there is no rotation. With Begin 5050, P1 is
            // −1000, and adding 5000 gives 4000.
            var P1 = deltaP - P2;
            if (P1 < 0)
            {
                P1 += _journalStruct.Len * _journalStruct.SizeReference;
            }
            // Rotates left by P1: words from P1 to the end come first, followed by words 0 to P1 −
            // 1.
            var result2 = new ushort[_resultLenInWords];
            Array.ConstrainedCopy(result, P1, result2, 0, result.Length - P1);
            Array.ConstrainedCopy(result, 0, result2, result2.Length - P1, P1);

            // _countingList is only assigned here. It stays null until the first read completes,
            // and it keeps the previous result while a later read is running.
            this._countingList = new CountingList(result2, _journalStruct, this._oscOptions);
        }

        private void WritePageNumber(ushort pageNumber)
        {
            this._setStartPage.Value.Word = pageNumber;
            this._setStartPage.SaveStruct6();
        }

        /// <summary>
        /// Number of pages this read needs, as computed by StartRead.
        /// </summary>
        public int PagesCount => this._pageCount;

        public CountingList CountingList => this._countingList;
    }
}
