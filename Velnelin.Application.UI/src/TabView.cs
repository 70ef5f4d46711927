using System;
using System.Collections.Generic;
using DevExpress.XtraTab;

namespace Velnelin.Application.UI
{
    /// <summary>
    /// A station: a named set of channel tab pages shown together in the main window.
    /// </summary>
    public class TabView
    {
        public TabView(string name)
        {
            name_ = name;
        }

        public string Name
        {
            get { return name_; }
            set { name_ = value; }
        }

        /// <summary>
        /// The pages of the station, in display order.
        /// </summary>
        public List<XtraTabPage> Tabs
        {
            get { return tabs_; }
        }

        private string name_;
        private readonly List<XtraTabPage> tabs_ = new List<XtraTabPage>();
    }
}
