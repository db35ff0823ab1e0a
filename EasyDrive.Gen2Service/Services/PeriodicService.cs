using System;
using System.ComponentModel;
using System.Threading;
using AlsaVel.Utils;
using EasyDrive.Gen2Service.ViewModels;

namespace EasyDrive.Gen2Service.Services {
    /// <summary>
    /// Runs DoWork on a background loop until stopped. DataInvalidator stops it and ServicePauser
    /// can restart it through InvalidateData and RefreshData.
    /// </summary>
    public abstract class PeriodicService : IDataInvalidatorClient, IDisposable {
        private CancellationTokenSource _cts;
        private readonly int _period;

        /// <summary>
        /// Only this constructor registers with the invalidator and pauser. The int-only overload
        /// leaves the service unregistered.
        /// </summary>
        protected PeriodicService(DataInvalidator dataInvalidator, ServicePauser pauser, int periodMs)
            : this(periodMs) {
            dataInvalidator.Register(this);
            pauser.Register(this);
        }

        protected PeriodicService(int period) {
            _period = period;
        }

        public void Start() {
            // Calling Start while the service is already running does nothing, so RefreshData can
            // call it freely.
            if(_cts != null) return;
            _cts = new CancellationTokenSource();
            // The token is taken now; a Stop before the task runs must not leave it a null field.
            var token = _cts.Token;
            WrapWithAsync.WrapAndStart(
                () => DoWorkPeriodically(token));
        }

        private void DoWorkPeriodically(CancellationToken token) {
            while(!token.IsCancellationRequested) {
                try {
                    // Stop clears _cts, so once Stop has run, no new DoWork cycle starts, even
                    // while the loop is still sleeping.
                    if(_cts != null) {
                        DoWork();
                    }
                }
                catch(Exception ex) {
                    // A failed cycle is logged and the loop goes on after the pause.
                    Logger.Error(ex);
                }
                finally {
                    // The pause is a gap after each run, not a fixed rate. Each cycle takes the
                    // DoWork time plus _period ms. It also runs when DoWork throws.
                    Thread.Sleep(_period);
                }
            }
        }

        public void Stop() {
            if(_cts == null) return;
            _cts.Cancel();
            _cts = null;
        }

        protected abstract void DoWork();

        public void Dispose() {
            Stop();
        }

        public bool DataInvalid { get { return false; } }

        public void InvalidateData() {
            // Stop runs before the hook, so no further DoWork cycle starts afterwards. A cycle
            // already in progress is not awaited.
            Stop();
            OnDataInvalidated();
        }

        public void RefreshData() {
            Start();
        }

        protected virtual void OnDataInvalidated() { }

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName) {
            // The local copy keeps a concurrent unsubscribe from leaving a null delegate between
            // the check and the call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if(handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
