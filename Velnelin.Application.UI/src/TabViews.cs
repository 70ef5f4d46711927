using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Velnelin.Application.UI
{
    //---------------------------------------------------------------------------------------

    /// <summary>
    /// Contains a collection of message-related tab views that represent the state and information about
    /// a message that is being composed or a received message.
    /// </summary>
    public class TabViews : List<TabView>
    {
        /// <summary>
        /// Selects which tabview should be displayed.
        /// </summary>
        public string Current
        {
            get { return current_; }
            set 
            {
                Debug.Assert(value != null);
                if (current_ != value)
                {
                    current_ = value;
                }
            }
        }

        private string current_ = String.Empty;
    }
}
