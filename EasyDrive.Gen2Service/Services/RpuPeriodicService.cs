/*
 * Runs a subclass's DoWork repeatedly, pausing a fixed number of milliseconds after each pass,
 * until stopped. Start creates a cancellation source and hands the loop to
 * WrapWithAsync.WrapAndStart. Stop cancels it and clears the field, and a null field is how the
 * code tells stopped from running. Invalidation from a registered RpuDataInvalidator stops the
 * loop and calls OnDataInvalidated, and refresh starts it again.
 */
using System;
using System.Linq.Expressions;
using System.Threading;
using AlsaVel.Utils;
using EasyDrive.Gen2Service.ViewModels;

namespace EasyDrive.Gen2Service.Services
{
    public abstract class RpuPeriodicService : IRpuDataInvalidatorClient, IDisposable
    {
        private CancellationTokenSource _cts;
        private readonly int _period;

        protected abstract void DoWork();

        /// <summary>
        /// The chained constructor stores the period before this body registers the instance.
        /// </summary>
        protected RpuPeriodicService(RpuDataInvalidator dataInvalidator, RpuServicePauser pauser, int periodMs)
            : this(periodMs)
        {
            dataInvalidator.Register(this);
            pauser.Register(this);
        }
        protected RpuPeriodicService(int period)
        {
            _period = period;
        }
        public void Start()
        {
            // A second Start while running returns here, so repeated calls start only one loop.
            if (_cts != null) return;
            _cts = new CancellationTokenSource();
            // The token is taken now; a Stop before the task runs must not leave it a null field.
            var token = _cts.Token;
            WrapWithAsync.WrapAndStart(() => DoWorkPeriodically(token));
        }

        private void DoWorkPeriodically(CancellationToken token)
        {
            // Cancellation is checked only here, after the sleep, so with a period of 1000 a
            // stopped loop can linger up to about a second.
            while (!token.IsCancellationRequested)
            {
                try
                {
                    // Skips the pass when Stop cleared the field after the token check.
                    if (_cts != null)
                    {
                        DoWork();
                    }
                }
                catch (Exception ex)
                {
                    // A failed pass is logged and the loop goes on after the pause.
                    Logger.Error(ex);
                }
                finally
                {
                    // Sleeping in finally keeps the pause even when DoWork throws.
                    Thread.Sleep(_period);
                }
            }
        }

        public void Stop()
        {
            if (_cts == null) return;
            _cts.Cancel();
            _cts = null;
        }

        public void Dispose()
        {
            Stop();
        }

        #region IRpuDataInvalidatorClient
        /// <summary>
        /// This class always reports its data as valid.
        /// </summary>
        public bool RpuDataInvalid => false;

        public void InvalidateRpuData()
        {
            Stop();
            // Stop runs first, so the hook sees the loop already cancelled.
            OnDataInvalidated();
        }

        public void RefreshRpuData()
        {
            Start();
        }

        protected virtual void OnDataInvalidated()
        {
        }
        #endregion

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            handler?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
