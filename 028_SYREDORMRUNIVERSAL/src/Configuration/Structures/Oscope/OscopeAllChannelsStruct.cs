/*
 * Stores the oscilloscope channel setup as two word arrays and presents it as one row per channel.
 * The 12 configuration words give 192 bits, two per channel, which encode a base from 0 to 3 for
 * each of the 96 channel words. GetChannelsWithBase unpacks both arrays into ChannelWithBase rows,
 * and SetChannelsWithBase packs edited rows back. Rows routes XML and grid access through these
 * two methods. The number of rows depends on the device name and plant string, as returned by
 * ChannelsCount.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.ValidatingClasses.New;

namespace SYREDOR.MRUNIVERSAL.Configuration.Structures.Oscope
{
    using System.Xml.Serialization;
    using Unicon.Common.Connection;

    /// <summary>
    /// структура, хранящая все каналы осциллографа
    /// </summary>
    public class OscopeAllChannelsStruct : StructBase, IDgvRowsContainer<ChannelWithBase>
    {
        #region Constants

        /// <summary>
        /// The arithmetic matches: 12 words × 16 bits / 2 bits per channel = 96. The base array and
        /// the channel array therefore cover the same channels.
        /// </summary>
        public const int KANAL_COUNT = 96;
        public const int CFG_OSC_COUNT = 12;

        #endregion


        [Layout(0, Count = CFG_OSC_COUNT)] private ushort[] _cnfOscChannel;
        [Layout(1, Count = KANAL_COUNT)] private ushort[] _oscChannels;

        /// <summary>
        /// Gives the number of channels shown for the current device. Every branch returns 96 or
        /// less. Plant strings that are not listed, and the empty string, both give 56.
        /// </summary>
        public static int ChannelsCount
        {
            get
            {
                switch (Strings.DeviceName)
                {
                    // MR741 has its own table. T4N4D18R16 gives 64 here but 72 in the other
                    // branch. T5N3D26R19 is not listed here, so on MR741 it falls to the default
                    // of 56.
                    case "MR741":
                        switch (Strings.DevicePlant)
                        {
                            case "T4N4D18R16":
                                return 64;
                            case "T0N0D114R56":
                            case "T0N0D114R59":
                                return 16;
                            case "T4N4D42R32":
                            case "T4N4D42R35":
                            case "T4N4D74R64":
                            case "T4N4D74R67":
                            case "T4N5D42R32":
                            case "T4N5D42R35":
                            case "T4N5D74R64":
                            case "T4N5D74R67":
                            case "T5N3D42R32":
                            case "T5N3D42R35":
                            case "T5N3D74R64":
                            case "T5N3D74R67":
                            case "T5N4D42R32":
                            case "T5N4D42R35":
                            case "T5N4D74R64":
                            case "T5N4D74R67":
                            case "T4N8D42R35":
                            case "T8N8D42R35":
                            case "":
                                return 56;
                            case "T4N4D26R16":
                            case  "T4N4D26R19":
                            case  "T4N5D26R16":
                            case "T4N5D26R19":
                                return 72; 
                            case "T8N8D58R48":
                            case "T8N8D58R51":
                                return 40;
                            default:
                                return 56;
                        }
                    default:
                        switch (Strings.DevicePlant)
                        {
                            case "T0N0D114R56":
                            case "T0N0D114R59":
                                return 16;
                            case "T4N4D42R32":
                            case "T4N4D42R35":
                            case "T4N4D74R64":
                            case "T4N4D74R67":
                            case "T4N5D42R32":
                            case "T4N5D42R35":
                            case "T4N5D74R64":
                            case "T4N5D74R67":
                            case "T5N3D42R32":
                            case "T5N3D42R35":
                            case "T5N3D74R64":
                            case "T5N3D74R67":
                            case "T5N4D42R32":
                            case "T5N4D42R35":
                            case "T5N4D74R64":
                            case "T5N4D74R67":
                            case "T4N8D42R35":
                            case "T8N8D42R35":
                            case "":
                            return 56;
                            case "T5N3D26R19":
                            case "T4N4D18R16":
                            case "T4N4D26R16":
                            case "T4N4D26R19":
                            case "T4N5D26R16":
                            case "T4N5D26R19":
                            return 72; 
                            case "T8N8D58R48":
                            case "T8N8D58R51":
                            return 40;
                            default:
                            return 56;
                        }
                }
            }
        }

        [XmlArray(ElementName = "Все_каналы")]
        public ChannelWithBase[] Rows
        {
            get { return GetChannelsWithBase(); }
            set { SetChannelsWithBase(value); }
        }


        public ChannelWithBase[] GetChannelsWithBase()
        {
            // Bit i*2 is the low bit and bit i*2+1 the high bit of channel i's base, counted
            // through the bytes that TOBYTES returns.
            BitArray temp = new BitArray(Common.TOBYTES(this._cnfOscChannel, false));
            byte[] bases = new byte[ChannelsCount];
            for (int i = 0; i < ChannelsCount; i++)
            {
                // Example: a set low bit with a clear high bit gives base 1, a clear low bit with
                // a set high bit gives 2, and both set give 3.
                bases[i] = (byte) ((temp[i*2] ? 1 : 0) + (2*(temp[i*2 + 1] ? 1 : 0)));
            }

            List<ChannelWithBase> Channels = new List<ChannelWithBase>();
            for (int i = 0; i < ChannelsCount; i++)
            {
                // Each row takes the base computed above and the channel word at the same index.
                Channels.Add(new ChannelWithBase {Base = bases[i], Channel = this._oscChannels[i]});
            }

            var channelList = Channels;
            int j = 0;
            // The loop copies the list into an array of the same length and order.
            var result = new ChannelWithBase[channelList.Count];
            foreach (var i in channelList)
            {
                result[j] = i;
                j++;
            }

            return result;
        }

        public void SetChannelsWithBase(ChannelWithBase[] value)
        {
            var temp = new List<bool>();
            // Each row adds two bits, low bit of Base first, so row i lands at list positions 2i
            // and 2i+1.
            foreach (var channel in value)
            {
                temp.AddRange(new[]
                {
                    Common.GetBit(channel.Base, 0),
                    Common.GetBit(channel.Base, 1),
                });
            }

            // Pads with false up to 192 bits so that each of the 12 words can be built. The
            // do-while always adds at least one bit. Channels that are not in value get base 0.
            do
            {
                temp.Add(false);
            } while (temp.Count < (CFG_OSC_COUNT * 16));
            var words = new List<ushort>();

            for (int cycle = 0; cycle < CFG_OSC_COUNT; cycle++)
            {
                ushort x = 0;
                for (int i = 0; i < 16; i++)
                {
                    // Bit i of the word has weight 2^i. Example: if the first row has Base 2,
                    // positions 0 and 1 are false and true, so that row adds 2 to word 0.
                    x += temp[i + cycle*16] ? (ushort) Math.Pow(2, i) : (ushort) 0;
                }

                words.Add(x);
            }


            var wordList = words;
            int j = 0;
            var result = new ushort[wordList.Count];
            foreach (var i in wordList)
            {
                result[j] = i;
                j++;
            }

            // The whole base array is replaced, but only the first value.Length channel words are
            // overwritten. Later channel words keep their previous codes.
            this._cnfOscChannel = result;
            for (int i = 0; i < value.Length; i++)
            {
                this._oscChannels[i] = value[i].Channel;
            }
        }
    }
}
