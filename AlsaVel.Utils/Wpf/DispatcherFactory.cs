using System;
using System.Threading;

namespace AlsaVel.Utils.Wpf
{
    /// <summary>
    /// Gives a dispatcher for the synchronization context of the calling thread (the UI thread's,
    /// under WPF). Without one, actions run inline on the thread that hands them in.
    /// </summary>
    public static class DispatcherFactory
    {
        public static IDispatcher GetDispatcher()
        {
            return new SynchronizationContextDispatcher(SynchronizationContext.Current);
        }

        private class SynchronizationContextDispatcher : IDispatcher
        {
            private readonly SynchronizationContext _context;

            public SynchronizationContextDispatcher(SynchronizationContext context)
            {
                _context = context;
            }

            public void Invoke(Action action)
            {
                if (_context == null || SynchronizationContext.Current == _context)
                    action();
                else
                    _context.Send(state => action(), null);
            }

            public void BeginInvoke(Action action)
            {
                if (_context == null)
                    action();
                else
                    _context.Post(state => action(), null);
            }
        }
    }
}
