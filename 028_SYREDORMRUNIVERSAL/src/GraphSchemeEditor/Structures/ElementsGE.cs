/*
 * Packs the scheme's input assignments into three word arrays and unpacks them back into display
 * strings. FillStructForWriteSignals turns each discrete signal into a number from its base's
 * list, packs each signal's 2-bit base index into 8 words, and turns analog names into numbers.
 * GetDiskretsSignals reverses this: it first decodes the base names, then uses each base to choose
 * the list for the matching signal number, so the two arrays must stay index-aligned.
 * GetAnalogSignals decodes the analog array alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms;
using SYREDOR.Forms.ValidatingClasses;
using SYREDOR.NShape.WinFormsUI;
using Unicon.Common.Connection;

namespace SYREDOR.MRUNIVERSAL.GraphSchemeEditor.Structures
{
    public class ElementsGE : StructBase
    {
        /// <summary>
        /// 64 discrete signal numbers, 8 words holding 64 two-bit base indices, and 24 analog
        /// signal numbers.
        /// </summary>
        [Layout(0, Count = 64)] private ushort[] _numberInputsDiscretSignal; 
        [Layout(1, Count = 8)] private ushort[] _numberBDInputsDiscretSignal; 
        [Layout(2, Count = 24)] private ushort[] _numberInputBDAnalog;

        /// <summary>
        /// The arrays are replaced by new ones sized by the input lists, so callers decide how many
        /// entries are written.
        /// </summary>
        public void FillStructForWriteSignals(List<DiskretsInputSignals> diskretsSignals,
            List<string> analogSignals)
        {
            //установка В или Д
            List<ushort> diskrets = new List<ushort>();
            for (int i = 0; i < diskretsSignals.Count; i++)
            {
                // The base name chooses which command list turns the signal name into a number;
                // unknown base names are stored as "НЕТ" from the relay list.
                switch (diskretsSignals[i].NumberBD)
                {
                    case "Битовых величин":
                        diskrets.Add(Validator.Set(diskretsSignals[i].DiskretsSignals, CommandsList.RelaysSignals));
                        break;
                    case "Неисправностей":
                        diskrets.Add(Validator.Set(diskretsSignals[i].DiskretsSignals, CommandsList.Faults));
                        break;
                    case "Параметров":
                        diskrets.Add(Validator.Set(diskretsSignals[i].DiskretsSignals, CommandsList.Parameters));
                        break;
                    case "Входных GOOSE":
                        diskrets.Add(Validator.Set(diskretsSignals[i].DiskretsSignals, CommandsList.Gooses));
                        break;
                    default:
                        diskrets.Add(Validator.Set("НЕТ", CommandsList.RelaysSignals));
                        break;
                }
            }
            this._numberInputsDiscretSignal = diskrets.ToArray();
            //установка номера БД
            this._numberBDInputsDiscretSignal = SetBDNumber(diskretsSignals);
            //установка номера аналоговых сигналов
            List<ushort> analogs = new List<ushort>();
            for (int i = 0; i < analogSignals.Count; i++)
                analogs.Add(Validator.Set(analogSignals[i], CommandsList.AnalogSignals));
            this._numberInputBDAnalog = analogs.ToArray();
        }

        /// <summary>
        /// Two bits per signal, taken from its index in CommandsList.Bases, low bit first; signal j
        /// lands at bits 2j and 2j+1, so signal 9 goes to word 1, bits 2–3.
        /// </summary>
        private ushort[] SetBDNumber(List<DiskretsInputSignals> diskretsSignals)
        {
            List<bool> bds = new List<bool>();
            // IndexOf returns -1 for a name that is not in Bases; cast to ushort in an unchecked
            // context that is 65535, so both bits are set.
            foreach (var bases in diskretsSignals.Select(bases => new[]
            {
                Common.GetBit((ushort) CommandsList.Bases.IndexOf(bases.NumberBD), 0),
                Common.GetBit((ushort) CommandsList.Bases.IndexOf(bases.NumberBD), 1),
            }))
            {
                bds.AddRange(bases);
            }
            // Pads with false up to 128 bits, enough for 8 words; at least one bit is always
            // added, and any bits past 128 are never read.
            do
            {
                bds.Add(false);
            } while (bds.Count < 128);
            var values = new List<ushort>();
            try
            {
                for (var k = 0; k < 8; k++)
                {
                    ushort val = 0;
                    for (var i = 0; i < 16; i++)
                    {
                        // Builds the word bit by bit. Example: signal 0 with base index 2 and
                        // signal 1 with index 1 give bits false, true, true, false, so the value
                        // is 2 + 4 = 6.
                        val += (ushort) (bds[i + k * 16] ? Math.Pow(2, i) : 0);
                    }
                    values.Add(val);
                }
            }
            catch 
            {
                // ignored
            }
            return values.ToArray();
        }

        /// <summary>
        /// Always builds 64 entries, one per discrete slot, pairing the base name at the same index
        /// with its decoded signal.
        /// </summary>
        public List<DiskretsInputSignals> GetDiskretsSignals()
        {
            List<DiskretsInputSignals> diskretsSignals = new List<DiskretsInputSignals>();
            var numberBD = this.GetBDDiskretsSignals(this._numberBDInputsDiscretSignal);
            var signals = this.GetDiskretsSignals(this._numberInputsDiscretSignal, numberBD);
            for (int i = 0; i < 64; i++)
            {
                DiskretsInputSignals diskretSignals = new DiskretsInputSignals(numberBD[i], signals[i]);
                diskretsSignals.Add(diskretSignals);
            }
            return diskretsSignals;
        }
        public List<string> GetAnalogSignals()
        {
            List<string> signals = new List<string>();
            for (int i = 0; i < this._numberInputBDAnalog.Length; i++)
                signals.Add(Validator.Get(this._numberInputBDAnalog[i], CommandsList.AnalogSignals));
            return signals;
        }
        /// <summary>
        /// Each word yields 8 base names, lowest bit pair first, matching the order SetBDNumber
        /// packed them in; each pair is shifted down to a value from 0 to 3 before lookup.
        /// </summary>
        private List<string> GetBDDiskretsSignals(ushort[] values)
        {
            List<string> signals = new List<string>();
            for (int i = 0; i < values.Length; i++)
            {
                signals.Add(Validator.Get(values[i].GetBits(0, 1), CommandsList.Bases));
                signals.Add(Validator.Get((ushort)(values[i].GetBits(2, 3) >> 2), CommandsList.Bases));
                signals.Add(Validator.Get((ushort)(values[i].GetBits(4, 5) >> 4), CommandsList.Bases));
                signals.Add(Validator.Get((ushort)(values[i].GetBits(6, 7) >> 6), CommandsList.Bases));
                signals.Add(Validator.Get((ushort)(values[i].GetBits(8, 9) >> 8), CommandsList.Bases));
                signals.Add(Validator.Get((ushort)(values[i].GetBits(10, 11) >> 10), CommandsList.Bases));
                signals.Add(Validator.Get((ushort)(values[i].GetBits(12, 13) >> 12), CommandsList.Bases));
                signals.Add(Validator.Get((ushort)(values[i].GetBits(14, 15) >> 14), CommandsList.Bases));
            }
            return signals;
        }
        private List<string> GetDiskretsSignals(ushort[] values, List<string> bases)
        {
            List<string> signals = new List<string>();
            // Each number is decoded through the list of its base, as FillStructForWriteSignals
            // encoded it.
            for (int i = 0; i < values.Length; i++)
                signals.Add(Validator.Get(values[i], i < bases.Count && bases[i] == "Неисправностей" ? CommandsList.Faults
                    : i < bases.Count && bases[i] == "Параметров" ? CommandsList.Parameters
                    : i < bases.Count && bases[i] == "Входных GOOSE" ? CommandsList.Gooses : CommandsList.RelaysSignals));
            return signals;
        }
    }
}
