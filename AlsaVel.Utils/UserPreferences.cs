/*
 * Holds a serializable user preference for hour display as an unchecked string.
 */
using System;

namespace AlsaVel.Utils
{
    [Serializable]
    public class UserPreferences
    {
        private string _hourDisplay;

        public string HourDisplay {
            get { return _hourDisplay; }
            set { _hourDisplay = value; }
        }
    }
}
