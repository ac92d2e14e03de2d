using System;
using System.Collections.Generic;
using SYREDOR.Forms.DevicePages;
using Oscilloscope = SYREDOR.MR600.Old.HelpClasses.Oscilloscope;

namespace SYREDOR.MR600.Old.Osc
{
    /// <summary>
    /// Осциллограф МР600 до версии 3.0: читает запись журнала осциллографа (Oscilloscope,
    /// 0x3800-0x3818) вместе с входными сигналами и показывает её слова. The first commit shows
    /// neither the address of the oscillogram settings that CreateJournal reads (_oscSettings) nor
    /// that of the recording that PrepareData decodes, so the page goes no further than the record.
    /// </summary>
    public class Mr600OscilloscopeForm : OscilloscopeRecordForm
    {
        public Mr600OscilloscopeForm()
        {
        }

        public Mr600OscilloscopeForm(MR600 device) : base(device, new Oscilloscope(device))
        {
        }

        protected override IEnumerable<string> GetLines(ushort[] words)
        {
            for (int i = 0; i < words.Length; i++)
            {
                yield return string.Format("Слово {0}: 0x{1:X4}", i, words[i]);
            }
        }

        public override Type FormDevice => typeof(MR600);
    }
}
