/*
 * DraggedMessage stores the parent folder, messages and view passed to its constructor and returns
 * them as given. DraggedMessageEx passes null as the folder and overrides ParentFolder to throw
 * InvalidOperationException, so code holding an IDraggedMessage must not read ParentFolder on that
 * subtype. ParentFolder and View are virtual to allow such overrides.
 */
using System;

using Velnelin.Core;

namespace Velnelin.Application.ObjectModel
{
    public class DraggedMessage : IDraggedMessage
    {
        public DraggedMessage(IFolder parentFolder, IMessage[] messages, IMailView view)
        {
            folder_ = parentFolder;
            messages_ = messages;
            view_ = view;
        }

        #region IDraggedMessage Members

        public IMessage[] Messages
        {
            get { return messages_; }
        }

        public virtual IFolder ParentFolder
        {
            get { return folder_; }
        }

        public virtual IMailView View
        {
            get { return view_; }
        }
        #endregion

        IMessage[] messages_;
        IFolder folder_;
        IMailView view_;
    }
    
    public class DraggedMessageEx : DraggedMessage, IDraggedMessageEx
    {
        public DraggedMessageEx(IMessage[] messages, IMailView view) : base(null, messages, view)
        {
        }
        
        public override IFolder ParentFolder
        {
            get { throw new InvalidOperationException(); }
        }
    }
}
