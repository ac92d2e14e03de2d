/*
 * Checks two derived properties of NShape shapes without any form. One test covers how a ListBase
 * pads its entries and completes them. The other covers which number and sign lengths a
 * TextCompositeBase takes from its template id.
 */
using System.Collections.Generic;
using SYREDOR.NShape;
using Xunit;

namespace SYREDOR.Tests.NShape
{
    public class ShapesTests
    {
        [Fact]
        public void ListBasePadsEntriesAndFillsUpToPowerOfTwo()
        {
            var list = new ListBase(null, new Template("Список"))
            {
                MaxLength = 3,
                OurList = new List<string> { "A", "", "Вкл", "Откл" }
            };

            // The empty entry is dropped, "Откл" stays longer than MaxLength, and one blank entry
            // brings the three entries up to four.
            Assert.Equal(new List<string> { "A  ", "Вкл", "Откл", "   " }, list.Result);
            Assert.Equal("A  ВклОткл   ", list.ResultString);
        }

        [Fact]
        public void TextCompositeBaseTemplateIdSetsNumberAndSignLengths()
        {
            var text = new TextCompositeBase(null, new Template("Составной текст"));
            var lengths = new List<(ushort, ushort)>();
            foreach (ushort id in new ushort[] { 1007, 1009, 1010, 1012 })
            {
                // One instance is reused for every id, and both lengths read on the next line
                // follow the id assigned last.
                text.IdNumberTemplate = id;
                lengths.Add((text.IdNumberTemplateLength, text.ListSignLength));
            }

            // Only id 1010 gives a sign length. Id 1007 gives the longest number, seven places.
            Assert.Equal(new List<(ushort, ushort)> { (7, 0), (6, 0), (5, 1), (5, 0) }, lengths);
        }
    }
}
