/*
 * Converts a number from one unit to another by looking up a direct entry for an exact pair of
 * unit names in a list of linear rules of the form output = constant + coefficient * input.
 * CreateDefaultUnitTranslator fills a list with forward and reverse rules through AddMirror. The
 * static UnitTranslator property keeps one such list that every caller shares. Translate wraps
 * TryTranslate and turns a failed lookup into an exception, and each rule is evaluated by
 * UnitTranslatorItem.
 */
using System;
using System.Collections.Generic;

namespace GALMEZA.Library
{
  /// <summary>
  /// Převodník jednotek.
  /// </summary>
  /// <example>
  /// MyUnitTranslator.CreateDefaultUnitTranslator().Translate("kg", "g", 5) -> 5000
  /// </example>
  public class MyUnitTranslator : List<UnitTranslatorItem>
  {
    #region Static

    /// <summary>
    /// Defaultní deklarace translatoru
    /// </summary>
    /// <returns>MyUnitTranslator s výchozími převody.</returns>
    public static MyUnitTranslator CreateDefaultUnitTranslator()
    {
      // Each AddMirror call below adds two entries, so every listed pair converts in both
      // directions.
      MyUnitTranslator myUnitTranslator = new MyUnitTranslator();

      myUnitTranslator.AddMirror("tis.ks", "ks", 1000, 0);
      myUnitTranslator.AddMirror("t", "kg", 1000, 0);
      myUnitTranslator.AddMirror("kg", "g", 1000, 0);

      //stupně
      myUnitTranslator.AddMirror("K", "C", 1, -273.15);

      //délky
      myUnitTranslator.AddMirror("km", "m", 1000, 0);
      // Only the pairs listed here convert, because lookup never chains entries: m to mm works
      // directly, but km to cm has no entry of its own and fails.
      myUnitTranslator.AddMirror("m", "cm", 100, 0);
      myUnitTranslator.AddMirror("m", "mm", 1000, 0);
      myUnitTranslator.AddMirror("cm", "mm", 10, 0);

      //plochy
      myUnitTranslator.AddMirror("tis.bm", "bm", 1000, 0);
      myUnitTranslator.AddMirror("mil.m2", "m2", 1000 * 1000, 0);

      //objemy
      myUnitTranslator.AddMirror("tis.m3", "m3", 1000, 0);

      //časy
      myUnitTranslator.AddMirror("hod", "min", 60, 0);

      //výkony
      myUnitTranslator.AddMirror("MW", "W", 1000000, 0);
      // MW to W is also listed directly above, because a conversion cannot pass through kW on its
      // way.
      myUnitTranslator.AddMirror("MW", "kW", 1000, 0);
      myUnitTranslator.AddMirror("kW", "W", 1000, 0);

      //energie
      myUnitTranslator.AddMirror("GJ", "J", 1000000000, 0);

      return myUnitTranslator;
    }

    /// <summary>
    /// Backing field for UnitTranslator. It is null until the first read, after which the same list
    /// object is always returned, so entries added to it are seen by every later caller.
    /// </summary>
    private static MyUnitTranslator _UnitTranslator;
    /// <summary>
    /// Translator pro projekt. 
    /// </summary>
    public static MyUnitTranslator UnitTranslator
    {
      get
      {
        if (_UnitTranslator == null)
        {
          _UnitTranslator = CreateDefaultUnitTranslator();
        }
        return _UnitTranslator;
      }
    }
    #endregion

    #region Adder

    /// <summary>
    /// Add unit.
    /// </summary>
    /// <param name="unitIn">Source unit.</param>
    /// <param name="unitOut">Destination unit.</param>
    /// <param name="coefficient">Varying coefficient.</param>
    /// <param name="constant">Constant value.</param>
    /// <returns>Result.</returns>
    public UnitTranslatorItem Add(string unitIn, string unitOut, double coefficient, double constant)
    {
      UnitTranslatorItem res = new UnitTranslatorItem(unitIn, unitOut, coefficient, constant);
      // Appends one direction only; the reverse direction needs its own entry or a call to
      // AddMirror.
      this.Add(res);
      return res;
    }

    /// <summary>
    /// Přidá převod jednotky oběma směry.
    /// </summary>
    public void AddMirror(string unitIn, string unitOut, double coefficient, double constant)
    {
      // The reverse entry divides by the coefficient and takes the negated constant divided by the
      // coefficient. For C to F (coefficient 1.8, constant 32), 100 C becomes 212 F, and the reverse
      // entry gives 212 / 1.8 - 32 / 1.8 = 100 again.
      this.Add(new UnitTranslatorItem(unitIn, unitOut, coefficient, constant));
      this.Add(new UnitTranslatorItem(unitOut, unitIn, 1.0 / coefficient, -constant / coefficient));
    }
    #endregion

    #region Translation

    /// <summary>
    /// Provede přepočítání mezi dvěma jednotkami. 
    /// </summary>
    /// <param name="unitIn">Odměrná jednotka (ze zadání).</param>
    /// <param name="unitOut">Cílová jednotka (požadovaná).</param>
    /// <param name="input">Vstupní hodnota</param>
    /// <returns>Cílová hodnota.</returns>
    public double Translate(string unitIn, string unitOut, double input)
    {
      double output;
      if (this.TryTranslate(unitIn, unitOut, input, out output))
      {
        return output;
      }

      // Reached only when TryTranslate found no entry; the message carries both unit names and the
      // value.
      throw new Exception(string.Format("Převod {0} -> {1} pro hodnotu {2} se nezdařil.", unitIn, unitOut, input));
    }

    /// <summary>
    /// Provede bezpečný pokus o převod.
    /// </summary>
    /// <param name="unitIn">Odměrná jednotka (ze zadání).</param>
    /// <param name="unitOut">Cílová jednotka (požadovaná).</param>
    /// <param name="input">Vstupní hodnota.</param>
    /// <param name="output">Výstupní hodnota.</param>
    /// <returns>True, pokud nedojde k chybě.</returns>
    public bool TryTranslate(string unitIn, string unitOut, double input, out double output)
    {
      // The constructor of UnitTranslatorItem also trims, so " kg" and "kg" compare equal. A null
      // unit name throws here.
      unitIn = unitIn.Trim();
      unitOut = unitOut.Trim();

      // Jednu stejnou jednotku eliminujeme hned
      if (unitIn == unitOut)
      {
        // Identical names return the input unchanged without any lookup.
        output = input;
        return true;
      }

      // Najdi jednotku pro převod
      foreach (UnitTranslatorItem unit in this)
      {
        // The first matching entry in list order wins, so a later entry for the same pair is
        // ignored.
        if (unit.IsApplicable(unitIn, unitOut))
        {
          output = unit.Translate(input);
          return true;
        }
      }

      // Převod není k dispozici
      output = input;
      // On failure the output still receives the unchanged input, so callers must check the return
      // value before using it.
      return false;
    }
    #endregion
  }
}
