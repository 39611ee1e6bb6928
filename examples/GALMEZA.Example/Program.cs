/*
 * Shows a few helpers of the library on values from the command line and prints each result under
 * a Czech label. Any parameter outside the list, and any switch at all, stops the program with 1
 * before anything is printed, and so does a /number or /angle that doesn't parse. Every parameter
 * has a default, so a run without arguments still shows the whole demo: the text converted two
 * ways, a DES round trip with /key, the formatted number, the angle and a unit conversion.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using GALMEZA.Library;

[assembly: AssemblyTitle("Ukázka GALMEZA")]
[assembly: AssemblyVersion("1.0.0.0")]

namespace GALMEZA.Example
{
	/// <summary>
	/// Ukázka knihovny GALMEZA: přečte příkazovou řádku a ukáže na zadaném textu a číslech několik pomůcek:
	/// GALMEZA.Example.exe /text:"Příliš žluťoučký kůň" /key:heslo /number:3,14159 /angle:49.1951 /unit:kg /to:g
	/// </summary>
	class Program
	{
		/// <summary>
		/// These are the only accepted names: ExtraParameters gets them so that any other /name is
		/// reported, and the error message lists them as usage.
		/// </summary>
		static readonly string[] Parameters = { "/text", "/key", "/number", "/angle", "/unit", "/to" };

		static int Main(string[] args)
		{
			CCommandLine commandLine = new CCommandLine(args);
			string[] unknown = commandLine.ExtraParameters(Parameters);
			if (unknown.Length > 0 || commandLine.CountSwitches > 0)
			{
				// When no unknown parameter caused the error, the switches are listed instead;
				// ExtraSwitches gets no allowed names, so every switch counts as unknown.
				Console.Error.WriteLine("Neznámé parametry: {0}; použijte {1}.", string.Join(" ", unknown.Length > 0 ? unknown : commandLine.ExtraSwitches(new string[0])), string.Join(" ", Parameters));
				return 1;
			}

			string text = commandLine.ParameterValue("/text", "Příliš žluťoučký kůň úpěl ďábelské ódy");
			string key = commandLine.ParameterValue("/key", "GALMEZA");
			double? number, angle;
			// The defaults differ in decimal separator (3,14159 and 49.1951), and both must pass
			// TryParse; if either fails, the program exits with 1.
			if (!commandLine.ParameterValue("/number", "3,14159").TryParse(out number) || !commandLine.ParameterValue("/angle", "49.1951").TryParse(out angle))
			{
				Console.Error.WriteLine("Parametry /number a /angle musí být čísla.");
				return 1;
			}

			Console.WriteLine("Parametry:       {0} ({1})", commandLine.Count, commandLine);
			Console.WriteLine("Text:            {0}", text);
			Console.WriteLine("Bez diakritiky:  {0}", ASCIIEncodingNoCZ.ASCIINoCZ.GetString(text));
			Console.WriteLine("Kamenický (hex): {0}", BitConverter.ToString(new KamenickyEncoding().GetBytes(text)));

			string crypted = SimpleCrypto.String2Des(key, text);
			Console.WriteLine("Klíč:            {0}", key);
			Console.WriteLine("DES:             {0}", crypted);
			Console.WriteLine("DES zpět:        {0}", SimpleCrypto.Des2String(key, crypted));

			Console.WriteLine(string.Format(IdentFormater.InvariantFormater, "Číslo:           [{0:12:3}]", number ?? 0));
			Console.WriteLine("Úhel:            {0}", new AngleDeg(angle ?? 0).ToString(CultureInfo.InvariantCulture));

			string unitIn = commandLine.ParameterValue("/unit", "kg"), unitOut = commandLine.ParameterValue("/to", "g");
			double converted;
			// A unit pair that can't be converted is only reported, and the program still returns
			// 0.
			if (MyUnitTranslator.UnitTranslator.TryTranslate(unitIn, unitOut, number ?? 0, out converted))
				Console.WriteLine("Převod:          {0} {1} = {2} {3}", number, unitIn, converted, unitOut);
			else
				Console.WriteLine("Převod:          {0} -> {1} není k dispozici", unitIn, unitOut);
			return 0;
		}
	}
}
