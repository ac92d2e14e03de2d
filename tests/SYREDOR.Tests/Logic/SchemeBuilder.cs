/*
 * Builds the seven-block test scheme used by the logic, compiler and MR5 tests. Each block gets a
 * descriptor with its type, property type, position and userData pairs. Each line is laid from
 * right pin 1 of one block to a chosen left pin of another. Blocks are referred to by the index
 * they got from the order of AddBlock calls.
 */
using System.Collections.Generic;
using System.Linq;
using SchemeEditorSystem.BlockS;
using SchemeEditorSystem.descriptors;

namespace SYREDOR.Tests.Logic
{
    /// <summary>
    /// Draws the test scheme on a sheet the way the editor does: blocks from descriptors, lines
    /// laid from an output pin to an input pin.
    /// in1, in2 -> AND; AND, in3 -> OR; OR -> T -> out.
    /// </summary>
    internal static class SchemeBuilder
    {
        /// <summary>
        /// userData comes as key, value pairs. An odd count makes userData[i + 1] run past the end
        /// of the array.
        /// </summary>
        public static BlockDesc Desc(string type, string propType, int x, int y, params string[] userData)
        {
            var desc = new BlockDesc { TypeElem = type, name = type, propType = propType, posX = x, posY = y };
            for (int i = 0; i < userData.Length; i += 2)
            {
                desc.userData[userData[i]] = userData[i + 1];
            }
            return desc;
        }

        private static Pin PinOf(SchematicSystem scheme, int block, PinOrientation side, int number)
        {
            // First throws if the block has no pin with that side and number.
            return scheme.BlockManager.GetBlockList()[block].Pins.First(p => p.Orientation == side && p.Number == number);
        }

        public static void Link(SchematicSystem scheme, int fromBlock, int toBlock, int toPin)
        {
            scheme.LineManager.AddLineOnPoints(new List<Pin>
            {
                PinOf(scheme, fromBlock, PinOrientation.PO_RIGHT, 1),
                PinOf(scheme, toBlock, PinOrientation.PO_LEFT, toPin)
            });
        }

        public static SchematicSystem Build(string time = "1.5")
        {
            var scheme = new SchematicSystem();
            // The three inputs carry signals 5, 100 and 7. The discrete compiler tests expect 100
            // to land in a second signal set for MR700, while MR5 keeps it as is.
            scheme.BlockManager.AddBlock(Desc("in", "InOutElements", 20, 20, "inOutType", "5", "baseNum", "0"));
            scheme.BlockManager.AddBlock(Desc("in", "InOutElements", 20, 100, "inOutType", "100", "baseNum", "0"));
            scheme.BlockManager.AddBlock(Desc("in", "InOutElements", 20, 180, "inOutType", "7", "baseNum", "0"));
            scheme.BlockManager.AddBlock(Desc("&", "MultInp2Out", 200, 20));
            scheme.BlockManager.AddBlock(Desc("|", "MultInp2Out", 380, 20));
            // The time stays text, so callers can pass "1.5", "1,5" or "0.29" to test both decimal
            // separators.
            scheme.BlockManager.AddBlock(Desc("T", "TimeInverseInOut", 560, 20, "timerType", "1", "time", time));
            scheme.BlockManager.AddBlock(Desc("out", "InOutElements", 740, 20, "inOutType", "3"));
            // Indexes follow the AddBlock order above: 0–2 are the inputs, 3 is AND, 4 is OR, 5 is
            // T and 6 is out.
            Link(scheme, 0, 3, 1);
            Link(scheme, 1, 3, 2);
            Link(scheme, 3, 4, 1);
            Link(scheme, 2, 4, 2);
            Link(scheme, 4, 5, 1);
            Link(scheme, 5, 6, 1);
            return scheme;
        }
    }
}
