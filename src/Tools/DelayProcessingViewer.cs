using System;
using System.Threading;

namespace torneTec.Veos.Libraries.VeosCore.Tools
{
    /// <summary>
    /// Provides delayed events for a user interface that states "is VEOS busy at the moment" and "what it is doing".
    /// </summary>
    /// <remarks>
    /// If a service call is not longer than a given Time span, the user interface might not be informed (event triggers
    /// delayed or even never), but the flickering of the user interface is avoided. Another timer is used to display
    /// "command ends" if no further report comes in.
    /// </remarks>
    public class DelayProcessingViewer : IDisposable
    {
        private bool isProcessing;
        private string currentAction;
        private bool isEnabled = true;
        private readonly CountdownTimer commandStartedTimer;
        private readonly CountdownTimer commandNotProcessingTimer;
        private readonly object lockCommandTimers = new object();

        /// <summary>
        /// Creates a new <see cref="DelayProcessingViewer"/> instance.
        /// </summary>
        /// <param name="delayTimeInMilliseconds">In this period of time no information is provided to your event
        /// handlers.</param>
        public DelayProcessingViewer(int delayTimeInMilliseconds)
        {
            if (delayTimeInMilliseconds < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(delayTimeInMilliseconds));
            }

            commandStartedTimer = new CountdownTimer(delayTimeInMilliseconds);
            commandStartedTimer.Expired += OnCommandStartedTimerExpired;

            // The 10 ms grace after End lets a following Begin cancel the reset, so back-to-back
            // operations do not toggle IsProcessing.
            commandNotProcessingTimer = new CountdownTimer(10);
            commandNotProcessingTimer.Expired += OnCommandNotProcessingTimerExpired;

            currentAction = string.Empty;
        }

        /// <summary>
        /// Raised if the state changed from "not processing" &lt;-&gt; "processing".
        /// </summary>
        public event EventHandler IsProcessingChanged;

        /// <summary>
        /// Raised if the action changed.
        /// </summary>
        public event EventHandler CurrentActionChanged;

        /// <summary>
        /// Gets if VEOS process calls to any service.
        /// </summary>
        public bool IsProcessing
        {
            get => isProcessing;
            private set
            {
                if (isProcessing == value)
                {
                    return;
                }

                // While disabled, changes are dropped, not deferred, so the old state stays until
                // a later change after re-enabling.
                if (!IsEnabled)
                {
                    return;
                }
                isProcessing = value;
                InvokeIsProcessingChanged();
            }
        }

        /// <summary>
        /// Gets the short named action which describes the task of the current VEOS operation.
        /// </summary>
        /// <remarks>
        /// This appears only if it was longer than the given delay time. So, if a service call is shorter, the user
        /// interface might not be informed (flickering is avoided).
        /// </remarks>
        public string CurrentAction
        {
            get => currentAction;
            private set
            {
                if (currentAction == value)
                {
                    return;
                }

                if (!IsEnabled)
                {
                    return;
                }

                currentAction = value;
                InvokeCurrentActionChanged();
            }
        }

        /// <summary>
        /// Gets or sets a state if the instance is enabled to process events. If set to false, all timers are stopped and
        /// all execution of event handlers is skipped until it is set back to true.
        /// </summary>
        public bool IsEnabled
        {
            get => isEnabled;
            set
            {
                // The lock waits for any running timer callback, so no timer-driven change starts
                // after the setter returns. The timers themselves are not stopped here.
                lock (lockCommandTimers)
                {
                    isEnabled = value;
                }
            }
        }

        /// <summary>
        /// Should be called to indicate the beginning of an operation.
        /// </summary>
        /// <param name="currentAction">The name of the current operation. If not stated, the current action is cleared.</param>
        public void Begin(string currentAction = "")
        {
            lock (lockCommandTimers)
            {
                if (!IsEnabled)
                {
                    return;
                }

                CurrentAction = currentAction;
                // If the viewer is already processing, the start delay is not restarted. Only the
                // action text changes.
                if (!IsProcessing)
                {
                    commandStartedTimer.Enabled = true;
                }

                // Cancels a pending end from a previous End, so the processing state stays on
                // across chained operations.
                commandNotProcessingTimer.Enabled = false;
            }
        }

        /// <summary>
        /// Should be called at the end of every operation.
        /// </summary>
        public void End()
        {
            lock (lockCommandTimers)
            {
                commandNotProcessingTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Pause the IsProcessing and the CurrentAction. If <see cref="Resume"/> or another <see cref="Begin"/> is called,
        /// CurrentAction will be empty.
        /// </summary>
        public void Pause()
        {
            lock (lockCommandTimers)
            {
                IsProcessing = false;
                commandStartedTimer.Enabled = false;
                commandNotProcessingTimer.Enabled = false;
            }
        }

        /// <summary>
        /// Resumes the paused operation. CurrentAction will be empty.
        /// </summary>
        public void Resume()
        {
            Begin();
        }

        /// <summary>
        /// Stops all timers and releases the references.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Stops all timers and releases the references.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The lock waits for a running timer callback, and a callback queued behind it finds
                // its disposed timer no longer enabled.
                lock (lockCommandTimers)
                {
                    commandNotProcessingTimer.Dispose();
                    commandStartedTimer.Dispose();
                }
            }
        }

        private void OnCommandStartedTimerExpired()
        {
            lock (lockCommandTimers)
            {
                // The Enabled check drops callbacks that fire after the timer was disabled under
                // the lock, for example by Pause or by End handling.
                if (commandStartedTimer.Enabled)
                {
                    commandStartedTimer.Enabled = false;
                    IsProcessing = true;
                }
            }
        }

        private void OnCommandNotProcessingTimerExpired()
        {
            lock (lockCommandTimers)
            {
                if (commandNotProcessingTimer.Enabled)
                {
                    commandNotProcessingTimer.Enabled = false;
                    commandStartedTimer.Enabled = false;
                    IsProcessing = false;
                    CurrentAction = string.Empty;
                }
            }
        }

        private void InvokeIsProcessingChanged()
        {
            // Handlers run on a thread-pool timer thread while the lock is held. A handler that
            // blocks on this instance from another thread can deadlock.
            IsProcessingChanged?.Invoke(this, EventArgs.Empty);
        }

        private void InvokeCurrentActionChanged()
        {
            CurrentActionChanged?.Invoke(this, EventArgs.Empty);
        }

        private class CountdownTimer : IDisposable
        {
            private readonly Timer timer;
            private bool isTimerRunning;
            private readonly int timeInMilliSeconds;

            public CountdownTimer(int timeInMilliSeconds)
            {
                this.timeInMilliSeconds = timeInMilliSeconds;
                timer = new Timer(OnTimerCallback);
            }

            public event Action Expired;

            public bool Enabled
            {
                get => isTimerRunning;
                set
                {
                    if (isTimerRunning && !value)
                    {
                        isTimerRunning = false;
                        // An infinite due time stops the one-shot timer without disposing it, so it
                        // can be restarted.
                        timer.Change(Timeout.Infinite, Timeout.Infinite);
                    }
                    else if (!isTimerRunning & value)
                    {
                        isTimerRunning = true;
                        // An infinite period makes the timer fire once per enable.
                        timer.Change(timeInMilliSeconds, Timeout.Infinite);
                    }
                }
            }

            public void Dispose()
            {
                isTimerRunning = false;
                timer.Dispose();
            }

            private void OnTimerCallback(object state)
            {
                Expired?.Invoke();
            }
        }
    }
}
