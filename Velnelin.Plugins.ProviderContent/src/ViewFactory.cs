/*
 * Plugin factory that reports a single view type and builds a fresh ProviderContentView for each
 * request of exactly that type; every other type is refused with an ArgumentException.
 */
using System;
using System.Collections.Generic;

using Velnelin.Core;
using Velnelin.Application.ObjectModel;

namespace Velnelin.Plugins.ProviderContent {

    /// <summary>
    /// Hands out the channel content view, one for each channel tab.
    /// </summary>
    public sealed class ViewFactory : PluginBase, IViewFactory {

        public ViewFactory() :
            base(new Guid("0f4c2a4e-5b1d-4d8e-9a57-2c6de1f3b8a1"),"ProviderContentViewFactory","Channel content view factory") {

        }

        public IEnumerable<Type> SupportedViewTypes {
            get { return new Type[] { typeof(IProviderContentView) }; }
        }

        public IView CreateView(Type viewType) {
            Utility.EnsureConvertibleType<IView>(viewType,"viewType");

            // Exact type equality, so an interface derived from IProviderContentView is not
            // accepted here even if it passes the check above.
            if(viewType == typeof(IProviderContentView)) {
                return new ProviderContentView();
            }else {
                string err = string.Format("Unsupported view type - {0}",viewType.FullName);
                throw new ArgumentException(err,"viewType");
            }
        }
    }
}
