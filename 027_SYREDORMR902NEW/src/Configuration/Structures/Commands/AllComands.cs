/*
 * Maps six packed device words to 24 command rows and back, so a grid or XML can edit them row by
 * row through Rows. Each word holds four commands, one per nibble: the type starts at the nibble's
 * lowest bit, the next bit is the password flag and the bit after that is the JS flag. GetCommand
 * unpacks word by word in nibble order, and SetCommand expects the rows in that same order.
 */
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using Unicon.Common.Connection;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.ValidatingClasses;
using System.Collections.Generic;
using SYREDOR.Forms.ValidatingClasses.New;

namespace SYREDOR.MR902NEW.Configuration.Structures.Commands
{
    public class AllComands : StructBase , IDgvRowsContainer<Command>
    {
        /// <summary>
        /// Six words of four commands each give the 24 rows, and the array must hold six elements
        /// before Rows is read or written.
        /// </summary>
        [Layout(0, Count = 6)]
        public ushort[] _commands;


        [XmlArray(ElementName = "Все_команды")]
        public Command[] Rows
        {
            get { return GetCommand(); }
            set { SetCommand(value); }
        }

        public Command[] GetCommand()
        {
            List<Command> commands = new List<Command>();
            for (int i = 0; i < 6; i++)
            {
                // Nibble 0 needs no shift, while the other three shift the type field down by 4, 8
                // or 12 so that CommandType holds a plain code. For example, in word 0x0042, bit 1
                // makes row 0 password-protected and bit 6 gives row 1 the JS flag.
                commands.Add(new Command{ CommandType = _commands[i].GetBits(0), PasswordCommand = _commands[i].GetBit(1), JSCommand = _commands[i].GetBit(2) });
                commands.Add(new Command { CommandType = (ushort)(_commands[i].GetBits(4) >> 4), PasswordCommand = _commands[i].GetBit(5), JSCommand = _commands[i].GetBit(6) });
                commands.Add(new Command { CommandType = (ushort)(_commands[i].GetBits(8) >> 8), PasswordCommand = _commands[i].GetBit(9), JSCommand = _commands[i].GetBit(10) });
                commands.Add(new Command { CommandType = (ushort)(_commands[i].GetBits(12) >> 12), PasswordCommand = _commands[i].GetBit(13), JSCommand = _commands[i].GetBit(14) });
            }
            return commands.ToArray();
        }
        
        public void SetCommand(Command[] value)
        {
            ushort k = 0;
            List<ushort> commands = new List<ushort>();
            List<ushort> command = new List<ushort>();
            ushort typeDlit1 = 0;
            ushort typeDlit2 = 0;
            ushort typeDlit3 = 0;
            ushort typeDlit4 = 0;
            ushort passwordDlit1 = 0;
            ushort passwordDlit2 = 0;
            ushort passwordDlit3 = 0;
            ushort passwordDlit4 = 0;
            ushort js1 = 0;
            ushort js2 = 0;
            ushort js3 = 0;
            ushort js4 = 0;

            foreach (var commands1 in value)
            {
                // k modulo 4 picks the nibble slot, so rows 0, 4, 8 and onward go to bits 0 to 2
                // of their word. Each row is packed on its own, and the list gets one partial
                // value per row.
                if (k == 0 || k == 4 || k == 8 || k == 12 || k == 16 || k == 20)
                {
                    typeDlit1 = Validator.Set(commands1.TypeCommand, Strings.ImpDlit, typeDlit1, 0);
                    passwordDlit1 = passwordDlit1.SetBit(1, commands1.PasswordCommand);
                    js1 = js1.SetBit(2, commands1.JSCommand);
                    commands.Add((ushort)(typeDlit1 + passwordDlit1 + js1));
                }
                if (k == 1 || k == 5 || k == 9 || k == 13 || k == 17 || k == 21)
                {
                    typeDlit2 = Validator.Set(commands1.TypeCommand, Strings.ImpDlit, typeDlit2, 4);
                    passwordDlit2 = passwordDlit2.SetBit(5, commands1.PasswordCommand);
                    js2 = js2.SetBit(6, commands1.JSCommand);
                    commands.Add((ushort)(typeDlit2 + passwordDlit2 + js2));
                }
                if (k == 2 || k == 6 || k == 10 || k == 14 || k == 18 || k == 22)
                {
                    typeDlit3 = Validator.Set(commands1.TypeCommand, Strings.ImpDlit, typeDlit3, 8);
                    passwordDlit3 = passwordDlit3.SetBit(9, commands1.PasswordCommand);
                    js3 = js3.SetBit(10, commands1.JSCommand);
                    commands.Add((ushort)(typeDlit3 + passwordDlit3 + js3));
                }
                if (k == 3 || k == 7 || k == 11 || k == 15 || k == 19 || k == 23)
                {
                    typeDlit4 = Validator.Set(commands1.TypeCommand, Strings.ImpDlit, typeDlit4, 12);
                    passwordDlit4 = passwordDlit4.SetBit(13, commands1.PasswordCommand);
                    js4 = js4.SetBit(14, commands1.JSCommand);
                    commands.Add((ushort)(typeDlit4 + passwordDlit4 + js4));
                }
                k++;
            }

            // Each group of four consecutive partial values has disjoint bits, so adding them is
            // the same as OR-ing them into one word. Row 5, for example, lands in slot 1 of word
            // 1.
            for (int i = 0; i < value.Length; i += 4)
            {
                command.Add((ushort)(commands[i] + commands[i + 1] + commands[i + 2] + commands[i + 3]));
            }
            // Only six words are copied back, which matches the layout count of _commands.
            for (int i = 0; i < 6; i++)
            {
                this._commands[i] = command[i];
            }
        }
    }
}
