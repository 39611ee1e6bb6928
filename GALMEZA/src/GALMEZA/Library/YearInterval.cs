/*
 * Models a span of years whose bounds are inclusive and may each be null to mean unbounded, and
 * tests whether single years or other spans touch it. Every comparison first turns a null start
 * into int.MinValue and a null end into int.MaxValue. ValidYearIntervalList collects such spans.
 * Its AddSafe uses IsValid, IsEmpty, equality and IsIn to refuse invalid, empty, duplicate or
 * overlapping spans, keeping whichever was added first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALMEZA.Library
{
  /// <summary>
  /// Interval let: OD-DO
  /// </summary>
  public class YearInterval
  {
    /// <summary>
    /// Rok platnosti jako 'OD'. Může být null.
    /// </summary>
    public int? ValidFrom { get; set; }
    /// <summary>
    /// Rok platnosti jako 'DO'. Může být null.
    /// </summary>
    public int? ValidTo { get; set; }

    /// <summary>
    /// Základní konstruktor
    /// </summary>
    public YearInterval() : this(null, null)
    {
    }

    /// <summary>
    /// Primární konstruktor
    /// </summary>
    public YearInterval(int? validFrom, int? validTo)
    {
      // No check is made here; a reversed span such as 2010 to 2000 is stored and is only reported
      // by IsValid.
      this.ValidFrom = validFrom;
      this.ValidTo = validTo;
    }

    /// <summary>
    /// Platnost intervalu. Je platná pokud ValidFrom je menší nebo rovno ValidTo.
    /// </summary>
    public bool IsValid { get { return (this.ValidFrom ?? int.MinValue) <= (this.ValidTo ?? int.MaxValue); } }

    /// <summary>
    /// Interval je prázdný, pokud nemá ani ValidFrom ani ValidTo.
    /// </summary>
    public bool IsEmpty { get { return (this.ValidFrom == null && this.ValidTo == null); } }

    #region IsIn()
    /// <summary>
    /// Je rok v mém intervalu?
    /// </summary>
    public bool IsIn(int year)
    {
      // A single year is treated as the span from that year to itself, so with bounds 2000 and
      // 2010 both 2000 and 2010 count as inside.
      return this.IsIn(year, year);
    }

    /// <summary>
    /// Zasahuje zadaný interval do mého intervalu?
    /// </summary>
    public bool IsIn(YearInterval validYearInterval)
    {
      // The argument must not be null, because its bounds are read directly.
      return this.IsIn(validYearInterval.ValidFrom, validYearInterval.ValidTo);
    }

    /// <summary>
    /// Zasahuje zadaný interval do mého intervalu?
    /// </summary>
    public bool IsIn(int? validFrom, int? validTo)
    {
      // Null bounds become the extreme int values, so a missing start or end reaches without limit
      // on that side.
      int objectInnerFrom = validFrom ?? int.MinValue;
      int objectInnerTo = validTo ?? int.MaxValue;

      int classOuterFrom = this.ValidFrom ?? int.MinValue;
      int classOuterTo = this.ValidTo ?? int.MaxValue;

      // Začátek leží v mém intervalu
      if (objectInnerFrom <= classOuterTo && objectInnerFrom >= classOuterFrom)
      {
        // Example: mine is 2000-2010 and the given span is 2005-2020; 2005 lies between 2000 and
        // 2010, so the result is true.
        return true;
      }

      // Konec leží v mém intervalu
      if (objectInnerTo >= classOuterFrom && objectInnerTo <= classOuterTo)
      {
        // Example: mine is 2000-2010 and the given span is 1990-2005; the start is outside, but
        // the end 2005 is inside.
        return true;
      }

      // Zadaný interval obsahuje celý můj interval
      if (objectInnerFrom <= classOuterFrom && objectInnerTo >= classOuterTo)
      {
        // Catches a given span that covers mine completely, such as 1995-2020 against 2000-2010,
        // where neither given bound falls inside mine.
        return true;
      }

      // Example: 2011-2015 against 2000-2010 gives false. Spans that share only one end year, such
      // as 2010-2015, still overlap because the bounds are inclusive.
      return false;
    }
    #endregion

    #region Override methods equals, Operators Equal and not Equal, GetHashCode

    /// <summary>
    /// Overloaded Equals method.
    /// </summary>
    /// <param name="obj">Object to compare.</param>
    /// <returns>True/False if the specified is equal.</returns>
    public override bool Equals(object obj)
    {
      // Any object that is not a YearInterval, including null, is unequal.
      if (!(obj is YearInterval))
      {
        return false;
      }

      YearInterval other = (YearInterval)obj;

      // Nullable eq
      if (other.ValidFrom != this.ValidFrom)
      {
        // Nullable comparison: two null bounds are equal, and null never equals a number.
        return false;
      }

      // Nullable eq
      if (other.ValidTo != this.ValidTo)
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Overloaded 'Equal' operator.
    /// </summary>
    /// <param name="obj1">First object.</param>
    /// <param name="obj2">Second object.</param>
    /// <returns>True if the values are equals.</returns>
    public static bool operator ==(YearInterval obj1, YearInterval obj2)
    {
      // Casting to object compares references and avoids calling this operator recursively.
      if ((object)obj1 != null)
      {
        return obj1.Equals(obj2);
      }
      else
      {
        // Two nulls count as equal. With a null left side and a non-null right side, the right
        // side is asked, and its Equals returns false for null.
        return ((object)obj2 == null || obj2.Equals(obj1));
      }
    }

    /// <summary>
    /// Overloaded 'Not Equal' operator.
    /// </summary>
    /// <param name="obj1">First object.</param>
    /// <param name="obj2">Second object.</param>
    /// <returns>True if the values are not equals.</returns>
    public static bool operator !=(YearInterval obj1, YearInterval obj2)
    {
      if ((object)obj1 != null)
      {
        return !obj1.Equals(obj2);
      }
      else
      {
        // Exact negation of the == result, so the two operators always agree.
        return (!((object)obj2 == null || obj2.Equals(obj1)));
      }
    }

    /// <summary>
    /// Override the GetHashCode method.
    /// </summary>
    /// <returns>Hash code.</returns>
    public override int GetHashCode()
    {
      // Built from the same two values that Equals compares, so equal intervals hash alike; a null
      // bound formats as empty text. Because both bounds are settable, an interval must not change
      // while it is a key in a hash-based collection.
      return string.Format("{0}-{1}", ValidFrom, ValidTo).GetHashCode();
    }

    /// <summary>
    /// Text output.
    /// </summary>
    /// <returns>Text for cross-checking the results.</returns>
    public override string ToString()
    {
      // A null bound prints as nothing, e.g. (null, 2010) gives "-2010" and (2000, null) gives
      // "2000-".
      return string.Format("{0}-{1}", this.ValidFrom, this.ValidTo);
    }
    #endregion
  }

  /// <summary>
  /// List pro intervaly YearInterval
  /// </summary>
  public class ValidYearIntervalList : List<YearInterval>
  {
    /// <summary>
    /// Základní konstruktor - vytvoří prázdný list pro YearIntervals
    /// </summary>
    public ValidYearIntervalList() : base()
    {
    }

    /// <summary>
    /// Konstruktor, který rovnou naplní list předanými YearIntervals
    /// </summary>
    /// <param name="validList"></param>
    public ValidYearIntervalList(IEnumerable<YearInterval> validList) : this()
    {
      // Intervals given here are added as they are, without the checks that AddSafe applies.
      this.AddRange(validList);
    }

    /// <summary>
    /// Návratová hodnota z varianty bezpečného přidání intervalu 
    /// </summary>
    public enum AddSafeStatusEnum
    {
      /// <summary>
      /// Vše v pořádku.
      /// </summary>
      Success,
      /// <summary>
      /// Dvojice je duplicita.
      /// </summary>
      Duplicity,
      /// <summary>
      /// Zasahuje do jiného intervalu.
      /// </summary>
      IntervalIn,
      /// <summary>
      /// Interval je chybný
      /// </summary>
      InvalidInterval,
      /// <summary>
      /// Interval je platný, ale je prázdný
      /// </summary>
      InvalidIsEmpty
    }

    #region AddSafe()
    /// <summary>
    /// Bezpečné přidání intervalu.
    /// </summary>
    public AddSafeStatusEnum AddSafe(int? validFrom, int? validTo)
    {
      return this.AddSafe(new YearInterval(validFrom, validTo));
    }

    /// <summary>
    /// Bezpečné přidání intervalu.
    /// </summary>
    public AddSafeStatusEnum AddSafe(YearInterval interval)
    {
      // Kontrola platnosti intervalu
      if (!interval.IsValid) { return AddSafeStatusEnum.InvalidInterval; }
      // Two null bounds pass IsValid, so emptiness is checked separately and refused.
      if (interval.IsEmpty) { return AddSafeStatusEnum.InvalidIsEmpty; }

      // Each stored item is checked in list order, and the loop stops at the first problem. The
      // list is unchanged for any status other than Success.
      foreach (YearInterval item in this)
      {
        // It is duplicite
        if (interval == item)
        {
          // Equality is tested before overlap because an equal interval would also overlap, and
          // this order gives callers the more specific Duplicity status.
          return AddSafeStatusEnum.Duplicity;
        }

        // Interval overlaps an existing one - first added will be accepted.
        if (interval.IsIn(item))
        {
          // Example: with 2000-2010 stored, adding (2005, null) fails here, because the stored end
          // 2010 falls inside the range from 2005 to unbounded.
          return AddSafeStatusEnum.IntervalIn;
        }
      }

      // Active add
      this.Add(interval);

      // It is ok
      return AddSafeStatusEnum.Success;
    }
    #endregion

    /// <summary>
    /// Override ToString for cross checking
    /// </summary>
    public override string ToString()
    {
      // Items are sorted by their text, so the result does not depend on insertion order; an empty
      // list gives an empty string.
      return string.Join(";", this.Select(it => it.ToString()).OrderBy(it => it).ToArray());
    }

    /// <summary>
    /// Is this year in the intervals?
    /// </summary>
    /// <param name="year">Requested year.</param>
    /// <returns>True if it is present in the collection.</returns>
    public bool IsContains(int year)
    {
      foreach (YearInterval item in this)
      {
        // True if any stored interval includes the year, bounds inclusive; an empty list gives
        // false.
        if (item.IsIn(year))
        {
          return true;
        }
      }

      return false;
    }
  }
}
