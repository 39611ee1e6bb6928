namespace GALMEZA.Library
{
    /// <summary>
    /// Přehled používaných fyzikálních značek.
    /// </summary>
    public abstract class PhysicalSymbols
    {
        /// <summary>
        /// Koncentrace (mikrogram lomeno metr krychlový) - µg/m³.
        /// </summary>
        public const string MicrogrammsPerCubicMeter = "μg∙mˉ³";

        /// <summary>
        /// Hustota (kilogram lomeno metr krychlový) - kg/m³.
        /// </summary>
        public const string KilogrammsPerCubicMeter = "kg∙mˉ³";

        /// <summary>
        /// Úhel (stupeň) - °.
        /// </summary>
        public const string Degree = "°";

        /// <summary>
        /// Rychlost (metr lomeno sekunda) - m/s.
        /// </summary>
        public const string MetersPerSecond = "m∙sˉ¹";

        /// <summary>
        /// Plocha (metr čtvereční) - m².
        /// </summary>
        public const string SquareMeter = "m²";

        /// <summary>
        /// Objemový tok (metr krychlový lomeno sekunda) - m³/s.
        /// </summary>
        public const string CubicMeterPerSecond = "m³∙sˉ¹";

        /// <summary>
        /// Hmotnostní tok (gram lomeno sekunda) - g/s.
        /// </summary>
        public const string GrammesPerSecond = "g∙sˉ¹";

        /// <summary>
        /// Emisní vydatnost (gram lomeno sekunda lomeno metr) - g/s/m.
        /// </summary>
        public const string GrammesPerSecondPerMeter = "g∙sˉ¹∙mˉ¹";
        
        /// <summary>
        /// Jednotkový krok (delta) - Δ.
        /// </summary>
        public const string Delta = "Δ";

        /// <summary>
        /// Hodina za rok - h/rok
        /// </summary>
        public const string HourPerYear = "h∙rokˉ¹";

        /// <summary>
        /// Hodina za den - h/den
        /// </summary>
        public const string HourPerDay = "h∙denˉ¹";

        /// <summary>
        /// Jednotka teploty: stupeň Celsia - °C
        /// </summary>
        public const string CelsiusDegree = "°C";
    }
}
