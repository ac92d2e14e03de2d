using System;
using System.Collections.Generic;
using SYREDOR.Forms.DevicePages;

namespace SYREDOR.TZL
{
    /// <summary>
    /// Осциллограф ТЗЛ: читает запись журнала осциллографа (TzlOscilloscope, 0x3800-0x3818) и
    /// показывает запись, которую строит из неё CreateJournal. Адрес самой осциллограммы, которую
    /// разбирает PrepareData, в первом коммите не показан, поэтому страница не идёт дальше записи.
    /// </summary>
    public class TzlOscilloscopeForm : OscilloscopeRecordForm
    {
        public TzlOscilloscopeForm()
        {
        }

        public TzlOscilloscopeForm(TZL device) : base(device, new TzlOscilloscope(device))
        {
        }

        protected override IEnumerable<string> GetLines(ushort[] words)
        {
            this._oscilloscope.CreateJournal();
            foreach (KeyValuePair<string, string> field in this._oscilloscope.Journal)
            {
                yield return field.Key + ": " + field.Value;
            }
        }

        public override Type FormDevice => typeof(TZL);
    }
}
