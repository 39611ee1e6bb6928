/*
 * Holds one unchangeable linear conversion rule between two unit names and evaluates it.
 * MyUnitTranslator creates these entries and asks each one, in list order, whether it matches the
 * requested pair.
 */
using System;
using System.Linq;

namespace GALMEZA.Library
{
  /// <summary>
  /// Konkrétní položka pro translator
  /// </summary>
  [System.Diagnostics.DebuggerDisplay("UnitTranslatorItem: UnitIn={UnitIn}, UnitOut={UnitOut}, Coefficient={Coefficient}, Constant={Constant}")]
  public class UnitTranslatorItem
  {
    #region Vars
    /// <summary>
    /// The fields are readonly and set only by the constructor, so an entry never changes after it
    /// is added to a translator.
    /// </summary>
    private readonly string _UnitIn;
    private readonly string _UnitOut;
    private readonly double _Coefficient;
    private readonly double _Constant;
    #endregion

    #region Properties

    /// <summary>
    /// Vstupní jednotky.
    /// </summary>
    public string UnitIn { get { return _UnitIn; } }

    /// <summary>
    /// Výstupní jednotky.
    /// </summary>
    public string UnitOut { get { return _UnitOut; } }

    /// <summary>
    /// Měnící koeficient.
    /// </summary>
    public double Coefficient { get { return _Coefficient; } }

    /// <summary>
    /// Konstanta.
    /// </summary>
    public double Constant { get { return _Constant; } }
    #endregion

    #region Constructors

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="unitIn">Source unit.</param>
    /// <param name="unitOut">Result unit.</param>
    /// <param name="coefficient">Varying coefficient.</param>
    /// <param name="constant">Constant value.</param>
    internal UnitTranslatorItem(string unitIn, string unitOut, double coefficient, double constant)
    {
      // Names are trimmed once here so that IsApplicable can compare them directly with the names
      // TryTranslate has already trimmed.
      _UnitIn = unitIn.Trim();
      _UnitOut = unitOut.Trim();
      _Coefficient = coefficient;
      _Constant = constant;
    }
    #endregion

    #region Methods

    /// <summary>
    /// Text about this object.
    /// </summary>
    /// <returns>Text about this object.</returns>
    public override string ToString()
    {
      // Shows the rule in the order it is evaluated, e.g. 'kg' -> 'g' (0 + value * 1000).
      return string.Format("'{0}' -> '{1}' ({2} + value * {3})", this.UnitIn, this.UnitOut, this.Constant, this.Coefficient);

    }
    /// <summary>
    /// Provede konverzi předaného parametru. 
    /// </summary>
    /// <param name="input">vstupní hodnota v 'unitIn'</param>
    /// <returns>Translate of param from unitIn to 'unitOut'.</returns>
    public double Translate(double input)
    {
      // For kg to g (coefficient 1000, constant 0), an input of 5 gives 0 + 1000 * 5 = 5000.
      return this.Constant + this.Coefficient * input;
    }

    /// <summary>
    /// Test the applicable as unit.
    /// </summary>
    /// <param name="unitIn">Unit of param.</param>
    /// <param name="unitOut">Required unit.</param>
    /// <returns>True if it is applicable in this object.</returns>
    internal bool IsApplicable(string unitIn, string unitOut)
    {
      // Both names must match exactly with case-sensitive ordinal string equality, so 'KG' does
      // not match 'kg'.
      return this.UnitIn == unitIn && this.UnitOut == unitOut;
    }
    #endregion
  }
}
