/*
 * Runs a repeating or one-shot callback on an async delay loop that can be stopped and started
 * again. Start creates a new cancellation source and launches RunTimer without awaiting it. Stop
 * clears IsRunning and cancels that source so the pending delay ends at once.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace CallaLio.UtilityClasses
{
    public class SharedTimer
    {
        CancellationTokenSource ct1;
        public bool IsRunning { get; private set; }
        public TimeSpan Interval { get; set; }

        public Action Tick { get; set; }
        public bool RunOnce { get; set; }

        public Action Stopped { get; set; }

        public Action Started { get; set; }
        public string iplist = string.Empty;

        public SharedTimer(TimeSpan interval, Action tick = null, bool runOnce = false, String ip = "")
        {
            Interval = interval;
            Tick = tick;
            RunOnce = runOnce;
            // Bumps the shared ModCommon.IsCheck counter. For ip "A" with the counter reaching 3,
            // iplist becomes "A-3".
            if (ip != "")
            {
                ModCommon.IsCheck++;
                iplist = string.Format("{0}-{1}", ip, ModCommon.IsCheck);
            }
        }

        public SharedTimer Start()
        {
            if (!IsRunning)
            {
                IsRunning = true;
                Started?.Invoke();
                ct1 = new CancellationTokenSource();
                // Not awaited, so the loop runs up to its first delay and then continues in the
                // background.
                RunTimer();
            }

            return this;
        }

        public void Stop()
        {
            IsRunning = false;
            ct1?.Cancel();
            Stopped?.Invoke();
        }

        async Task RunTimer()
        {
            // Keeps this run's own source, so the catch can tell whether a later Start has
            // replaced it.
            var cts = ct1;
            try
            {
                while (IsRunning)
                {
                    await Task.Delay(Interval, cts.Token);
                    if (IsRunning)
                    {
                        Tick?.Invoke();
                        // Stop cancels the source and clears IsRunning, so the loop exits after
                        // one tick.
                        if (RunOnce) { Stop(); }
                    }
                }
            }
            catch (Exception)
            {
                // Reached on cancellation or on an exception from Tick. Stopped is not raised
                // here.
                if (cts == ct1) { IsRunning = false; }
            }
        }

        public void ReleaseMemory()
        {
            try
            {
                // Clears the flag without cancelling, so a pending delay still runs out and the
                // loop then ends without ticking.
                IsRunning = false;
                Tick = null;
                Stopped = null;
                Started = null;
            }
            catch (Exception)
            {
            }
        }
    }
}
