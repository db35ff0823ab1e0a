using System;

namespace AlsaVel.Utils.Wpf
{
    /// <summary>
    /// Runs actions on the thread that owns the user interface.
    /// </summary>
    public interface IDispatcher
    {
        void Invoke(Action action);

        void BeginInvoke(Action action);
    }
}
