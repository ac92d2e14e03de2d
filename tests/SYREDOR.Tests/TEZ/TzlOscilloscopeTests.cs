/*
 * Feeds two hand-built 18-byte points to TzlOscilloscope.PrepareData. A subclass sets up the
 * journal and the output arrays that the read would otherwise create. The test then checks the
 * scaled curves, the discrete bits and the COMTRADE rows.
 */
using System;
using System.Collections.Generic;
using SYREDOR.TZL;
using Xunit;

namespace SYREDOR.Tests.TEZ
{
    /// <summary>The ТЗЛ oscillogram points (18 bytes each) decoded by TzlOscilloscope.PrepareData.</summary>
    public class TzlOscilloscopeTests
    {
        /// <summary>Gives PrepareData the journal and the arrays that the reading of the data would set up.</summary>
        private class Points : TzlOscilloscope
        {
            public Points(TZL.TZL device) : base(device) { }

            public double[][] Decode(byte[] data, Dictionary<string, string> journal)
            {
                this.Initialize();
                this._journal = journal;
                // The point count comes from the journal: 36 bytes / 18 = 2 points.
                int points = int.Parse(journal["Размер_осциллограммы"]) / 18;
                // Each array holds five analog traces. Each COMTRADE row has 24 values, and the
                // COMTRADE configuration has 8 rows of two.
                this._analogData = new double[5][];
                this._analogUData = new double[5][];
                for (int i = 0; i < 5; i++)
                {
                    this._analogData[i] = new double[points];
                    this._analogUData[i] = new double[points];
                }
                this.ComTradeData = new double[points][];
                for (int i = 0; i < points; i++) this.ComTradeData[i] = new double[24];
                this.ComTradeDataCfg = new double[8][];
                for (int i = 0; i < 8; i++) this.ComTradeDataCfg[i] = new double[2];
                this.PrepareData(data);
                return this._analogData;
            }

            public bool Discrete(int trace, int point) => this._diskretData[trace][point];
        }

        [Fact]
        public void PointsDecodeIntoScaledCurvesDiscretesAndComtradeRows()
        {
            TZL.TZL device = new TZL.TZL();
            device.Info.Name = "ТЗЛ";
            Points osc = new Points(device);
            byte[] data = new byte[36 * 2];
            BitConverter.GetBytes((ushort)49152).CopyTo(data, 0);   // Ia of point 0
            // Bits 0 and 2 of byte 16 are set.
            data[16] = 0x05;                                          // Д1 and Д3
            double[][] curves = osc.Decode(data, new Dictionary<string, string>
            {
                { "TT", "100" }, { "TTНП", "1" }, { "TН", "1" }, { "TННП", "1" },
                { "Размер_осциллограммы", "36" }, { "Авария", "0" }, { "Байт_Отсчета", "18" }
            });

            // The expected values fit (raw - 32768) / 32768 * 40 * TT 100 * 1.41. Raw 49152 gives
            // 0.5 * 5640 = 2820, and a zero word gives -5640, as curve 4 shows.
            Assert.Equal(2820, curves[0][0], 6);
            Assert.Equal(-40.0 * 100 * 1.41, curves[4][0], 6);        // before the trigger
            // The COMTRADE row keeps the raw word 49152, not the scaled value, and 0 for the next
            // channel.
            Assert.Equal(new double[] { 49152, 0 }, new[] { osc.ComTradeData[0][0], osc.ComTradeData[0][1] });
            Assert.Equal(new[] { true, false, true, true }, new[] { osc.Discrete(0, 0), osc.Discrete(1, 0), osc.Discrete(2, 0), osc.Discrete(16, 0) });
            Assert.Equal(1, osc.ComTradeData[0][8]);
            // After decoding, the device's TT holds the journal's TT value of 100.
            Assert.Equal(100, device.TT);
        }
    }
}
