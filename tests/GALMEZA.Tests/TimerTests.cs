/*
 * Drives CMinutesSynchroTimer through its plan of minute numbers, wake-ups, checks and NextTime,
 * then checks plan normalisation, repeated checks while running and stopping from inside the
 * callback. The last test covers the short BgwSignal constructors.
 */
using System;
using System.Threading;
using GALMEZA.Library;
using Xunit;

namespace GALMEZA.Tests
{
    public class TimerTests
    {
        [Fact]
        public void WakesOnceForAPlannedMinuteThatHasPassed()
        {
            // Plan "0" means minute zero of each hour; the test expects Start to raise one wake-up
            // at once for that already-passed minute, carrying the hour start, with NextTime moved
            // to the next hour, e.g. at 14:20 it wakes for 14:00 and plans 15:00.
            CMinutesSynchroTimer timer = new CMinutesSynchroTimer(null, 60000, "0");
            int wakeUps = 0, checks = 0;
            DateTime wokenFor = DateTime.MinValue;
            timer.OnWakeUp += (s, e, time) => { wakeUps++; wokenFor = time; };
            timer.OnCheckingTime += (s, e) => checks++;

            timer.Start();
            timer.Stop();
            DateTime now = DateTime.Now;
            Assert.Equal((1, 0), (wakeUps, checks));
            Assert.Equal(now.Date.AddHours(now.Hour), wokenFor);
            Assert.Equal(now.Date.AddHours(now.Hour + 1), timer.NextTime);

            // That minute is already handled, so a second start raises only OnCheckingTime.
            timer.Start();
            timer.Stop();
            Assert.Equal((1, 1), (wakeUps, checks));

            // ClearLastTime forgets the handled minute, so the next start wakes again; Reset then
            // leaves the timer disabled with NextTime at DateTime.MaxValue.
            timer.ClearLastTime();
            timer.Start();
            timer.Reset();
            Assert.Equal((2, 1), (wakeUps, checks));
            Assert.False(timer.Enabled);
            Assert.Equal(DateTime.MaxValue, timer.NextTime);
        }

        [Fact]
        public void PlanKeepsSortedDistinctMinutesOnly()
        {
            CMinutesSynchroTimer timer = new CMinutesSynchroTimer();
            // Only 5, 15 and 55 survive: x, 60 and -1 drop out, the repeated 5 is kept once, and
            // the rest is sorted ascending.
            timer.TimePlan = "55;5 x 15/5;60;-1";
            Assert.Equal("5;15;55", timer.TimePlan);
        }

        [Fact]
        public void ChecksAgainAndAgainWhileRunning()
        {
            CMinutesSynchroTimer timer = new CMinutesSynchroTimer(null, 20);
            CountdownEvent checks = new CountdownEvent(3);
            // The CurrentCount guard keeps Signal from throwing once the count is zero, since more
            // checks can arrive before Stop.
            timer.OnCheckingTime += (s, e) => { if (checks.CurrentCount > 0) checks.Signal(); };
            timer.Start();
            Assert.True(checks.Wait(5000));
            timer.Stop();
        }

        [Fact]
        public void StopFromTheCheckingCallbackStopsTheTimer()
        {
            CMinutesSynchroTimer timer = new CMinutesSynchroTimer(null, 20);
            int checks = 0;
            // Interlocked keeps the count correct if callbacks run on different threads; stopping
            // on the second check must leave exactly two after the sleep, far fewer than the 20
            // interval would otherwise give.
            timer.OnCheckingTime += (s, e) => { if (Interlocked.Increment(ref checks) == 2) timer.Stop(); };
            timer.Start();
            Thread.Sleep(300);
            Assert.Equal(2, checks);
        }

        [Fact]
        public void BgwSignalShortFormsRangeFromZeroToStep()
        {
            // The short forms set Minimum to zero and Maximum to the step; the form without a key
            // leaves Key empty.
            BgwSignal signal = new BgwSignal(BgwSignal.SignalTypeEnum.InitProgressBar, "Načítání", 10);
            Assert.Equal((string.Empty, 0, 10, 10), (signal.Key, signal.Minimum, signal.Maximum, signal.Step));
            signal = new BgwSignal("b", BgwSignal.SignalTypeEnum.SetStep, null, 4);
            Assert.Equal(("b", 0, 4), (signal.Key, signal.Minimum, signal.Maximum));
        }
    }
}
