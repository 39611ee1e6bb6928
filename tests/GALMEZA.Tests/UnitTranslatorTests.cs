/*
 * Checks MyUnitTranslator: the shared default instance converts its listed pairs both ways,
 * including the offset pair K and C, while a fresh instance gets reverse pairs through AddMirror.
 * Lookups are case sensitive, a unit converted to itself passes through, unknown pairs fail, and
 * the first added entry for a pair wins.
 */
using System;
using GALMEZA.Library;
using Xunit;

namespace GALMEZA.Tests
{
    public class UnitTranslatorTests
    {
        [Fact]
        public void TranslatesListedPairsBothWays()
        {
            MyUnitTranslator translator = MyUnitTranslator.UnitTranslator;
            Assert.Equal(5000, translator.Translate("kg", "g", 5));
            // Names are trimmed, and the reverse pair divides, so 5 g gives 0.005 kg, compared to
            // 12 decimal places.
            Assert.Equal(0.005, translator.Translate(" g ", "kg", 5), 12);
            Assert.Equal(2000, translator.Translate("tis.ks", "ks", 2));
            Assert.Equal("26.85 " + PhysicalSymbols.CelsiusDegree,
                string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.00} {1}", translator.Translate("K", "C", 300), PhysicalSymbols.CelsiusDegree));
            Assert.Equal(300, translator.Translate("C", "K", 26.85), 10);
            Assert.Same(translator, MyUnitTranslator.UnitTranslator);

            MyUnitTranslator mirror = new MyUnitTranslator();
            // AddMirror also registers the inverse: 100 * 1.8 + 32 = 212, and (212 - 32) / 1.8 =
            // 100.
            mirror.AddMirror("C", "F", 1.8, 32);
            Assert.Equal(212, mirror.Translate("C", "F", 100), 10);
            Assert.Equal(100, mirror.Translate("F", "C", 212), 10);
            Assert.Equal(0, mirror.Translate("F", "C", 32), 10);
        }

        [Fact]
        public void UnknownPairFailsAndNamesAreCaseSensitive()
        {
            MyUnitTranslator translator = MyUnitTranslator.CreateDefaultUnitTranslator();
            double output;
            // On failure TryTranslate leaves output equal to the input; Translate throws a plain
            // Exception naming the pair and the value.
            Assert.False(translator.TryTranslate("KG", "g", 5, out output));
            Assert.Equal(5, output);
            Assert.True(translator.TryTranslate("xyz", "xyz", 7, out output) && output == 7);
            Exception e = Assert.Throws<Exception>(() => translator.Translate("km", "cm", 1));
            Assert.StartsWith("Převod km -> cm pro hodnotu 1", e.Message);
        }

        [Fact]
        public void FirstMatchingEntryWins()
        {
            MyUnitTranslator translator = new MyUnitTranslator();
            // ToString shows offset + value * factor, so 3 gives 1 + 3 * 2 = 7 and the later
            // factor-10 entry is never reached; plain Add registers no reverse pair.
            UnitTranslatorItem item = translator.Add("a", "b", 2, 1);
            translator.Add("a", "b", 10, 0);
            Assert.Equal(7, translator.Translate("a", "b", 3));
            Assert.Equal("'a' -> 'b' (1 + value * 2)", item.ToString());
            Assert.False(translator.TryTranslate("b", "a", 7, out _));
        }
    }
}
