/*
 * Plugin that builds mail views: it lists two view interfaces and makes a new view for each
 * request of one of them; any other type raises ArgumentException.
 */
using System;
using System.Collections.Generic;

using Velnelin.Core;
using Velnelin.Application.ObjectModel;

namespace Velnelin.Plugins.Mail {

    public sealed class ViewFactory : PluginBase, IViewFactory {

        public ViewFactory() : 
            base(new Guid("5ea7dd24-7c20-46ce-b8ef-3ce79fc4f045"),"MailViewFactory","E-mail user interface view factory") { 

        }

        public IEnumerable<Type> SupportedViewTypes {
            // A fresh array is returned on each read.
            get { return new Type[] { typeof(IMailView),typeof(IMailMessageView) }; }
        }

        public IView CreateView(Type viewType) {
            Utility.EnsureConvertibleType<IView>(viewType,"viewType");

            // Matching uses exact type equality, so a derived interface or concrete view type
            // falls through to the error branch.
            if(viewType == typeof(IMailView)) {
                return new MailView();
            }else if(viewType == typeof(IMailMessageView)) {
                return new MailMessageView();
            }else {
                string err = string.Format("Unsupported view type - {0}",viewType.FullName);
                throw new ArgumentException(err,"viewType");
            }
        }
    }
}
