using System;
using System.Runtime.InteropServices;
using System.Threading;
namespace SKYPE4COMLib { 
	internal sealed partial class _ISkypeEvents_EventProvider {
		/// <summary>
		/// Unadvises every sink still in the list and releases the connection point, for Dispose
		/// and the finalizer. Errors from a COM object that is already gone are swallowed.
		/// </summary>
		private void ReleaseEventSinks()
		{
		    Monitor.Enter(this);
		    try {
		        if (m_ConnectionPoint != null) {
		            int len = m_aEventSinkHelpers.Count;
		            for (int i = 0; i < len; i++) {
		                _ISkypeEvents_SinkHelper helper = (_ISkypeEvents_SinkHelper)(m_aEventSinkHelpers[i]);
		                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
		            }
		            Marshal.ReleaseComObject(m_ConnectionPoint);
		        }
		    }
		    catch (Exception) {
		    }
		    finally {
		        m_ConnectionPoint = null;
		        m_aEventSinkHelpers = null;
		        Monitor.Exit(this);
		    }
		}
		~_ISkypeEvents_EventProvider()
		{
		    ReleaseEventSinks();
		}
	}
	internal sealed partial class _ICallChannelManagerEvents_EventProvider {
		// Dispose runs this through reflection: it unadvises the remaining sinks and releases the
		// connection point.
		~_ICallChannelManagerEvents_EventProvider()
		{
		    Monitor.Enter(this);
		    try {
		        if (m_ConnectionPoint != null) {
		            int len = m_aEventSinkHelpers.Count;
		            for (int i = 0; i < len; i++) {
		                _ICallChannelManagerEvents_SinkHelper helper = (_ICallChannelManagerEvents_SinkHelper)(m_aEventSinkHelpers[i]);
		                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
		            }
		            Marshal.ReleaseComObject(m_ConnectionPoint);
		        }
		    }
		    catch (Exception) {
		    }
		    finally {
		        m_ConnectionPoint = null;
		        m_aEventSinkHelpers = null;
		        Monitor.Exit(this);
		    }
		}
	}
}
