/*
 * Carries one progress update from background work to the UI thread. The signal type tells the
 * receiver which of the immutable fields to use, and an optional key can tell several progress
 * targets apart.
 */
namespace GALMEZA.Library
{
    /// <summary>
    /// Témování signálu mezi back thread a UI thread
    /// </summary>
    public class BgwSignal
    {
        public enum SignalTypeEnum
        {
            InitProgressBar,
            SetStepAndMessage,
            SetStep,
            SetMessage,
            Finish
        }

        public string Key { get; } = string.Empty;

        public SignalTypeEnum SignalType { get; }

        public string Message { get; } = string.Empty;

        public int Step { get; }

        public int Minimum { get; }

        public int Maximum { get; }

        public BgwSignal(string key, SignalTypeEnum signalType, string message, int step, int minimum, int maximum)
        {
            Key = key;
            SignalType = signalType;
            Message = message;

            Step = step;

            Minimum = minimum;
            Maximum = maximum;
        }

        /// <summary>
        /// The short forms set the range to 0..step, so the step becomes the maximum; e.g. step 10
        /// gives Minimum 0 and Maximum 10. The keyless forms leave Key empty.
        /// </summary>
        public BgwSignal(string key, SignalTypeEnum signalType, string message, int step) : this(key, signalType, message, step, 0, step) { }

        public BgwSignal(SignalTypeEnum signalType, string message, int step, int minimum, int maximum) : this(string.Empty, signalType, message, step, minimum, maximum) { }

        public BgwSignal(SignalTypeEnum signalType, string message, int step) : this(string.Empty, signalType, message, step, 0, step) { }
    }
}
