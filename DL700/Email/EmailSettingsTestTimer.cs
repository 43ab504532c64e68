/*
 * Runs a periodic email heartbeat. A one-shot Threading.Timer polls every 100 ms, and once the
 * configured test interval has passed it sends a test email to the configured recipients. Each
 * attempt records its time, its success time or its exception details into
 * Preferences.EmailTestTimes. Start sets the first test one interval ahead and arms the timer, and
 * Stop disarms it. The callback rearms the timer only while auto-testing is enabled.
 */
using System;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;

namespace LORRIRIA.Email
{
    public static class EmailSettingsTestTimer
    {
        /// <summary>
        /// Polling period between checks, not the interval between tests.
        /// </summary>
        private const Int32 TimerIntervalMilliseconds = 100;

        private static Timer _testTimer;
        private static DateTime _nextTestTimeUtc;

        static EmailSettingsTestTimer()
        {
            EmailTestTimes = Preferences.EmailTestTimes;
            // Created unarmed, so nothing fires until Start is called.
            _testTimer = new Timer(OnTimerElapsed);
        }

        public static EmailTestInformation EmailTestTimes { get; }

        public static void Start()
        {
            _nextTestTimeUtc = DateTime.UtcNow.Add(Preferences.EmailTestSettings.TestInterval);
            // The infinite period makes each tick one-shot, so a slow send cannot overlap the next
            // callback.
            _testTimer.Change(TimerIntervalMilliseconds, Timeout.Infinite);
        }

        public static void Stop()
        {
            _testTimer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        private static void OnTimerElapsed(Object state)
        {
            var nowUtc = DateTime.UtcNow;

            if (nowUtc >= _nextTestTimeUtc)
            {
                // Don't start closer than _NextTestTimeUtc.AddMilliseconds(TimerIntervalMilliseconds)
                // If a heartbeat test takes 5 minutes and the next interval is at 4:59, the next 
                // interval will then be 5:00.  If a heartbeat tests takes 5 minutes and 1 second,
                // the next heartbeat attempt will then be at 5:01.
                _nextTestTimeUtc = nowUtc.Add(Preferences.EmailTestSettings.TestInterval);

                // Clearing the exception fields first means a successful send leaves no details
                // from an earlier failure.
                var emailTestTimes = Preferences.EmailTestTimes;
                emailTestTimes.LastTestAttemptUtc = nowUtc;
                emailTestTimes.ExceptionMessage = null;
                emailTestTimes.ExceptionStackTrace = null;

                try
                {
                    EmailHelper.Send(
                        Preferences.EmailTestSettings.Recipients.Select(e => e.Email).ToList(),
                        OptionsRes.TestEmail,
                        OptionsRes.SuccessfulEmailSettingsSetupEmailMessage, false);

                    emailTestTimes.LastSuccessfulTestUtc = nowUtc;
                }
                catch (Exception ex)
                {
                    // On failure, LastSuccessfulTestUtc keeps its previous value.
                    emailTestTimes.ExceptionMessage = ex.GetInnerMessage();
                    emailTestTimes.ExceptionStackTrace = ex.GetBaseException().StackTrace;
                }
                finally
                {
                    // The results are written back whether the send succeeded or threw.
                    Preferences.EmailTestTimes = emailTestTimes;
                }
            }

            // This check runs on every tick, even when no test was due, so disabling auto-test
            // stops polling at the next tick.
            if (Preferences.EmailTestSettings.IsAutoTestEnabled)
            {
                _testTimer.Change(TimerIntervalMilliseconds, Timeout.Infinite);
            }
        }
    }
}
