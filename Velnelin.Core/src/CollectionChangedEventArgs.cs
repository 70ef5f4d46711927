/*
 * Immutable record of one collection change: the action taken and the element it affected, both
 * fixed at construction. It does not derive from EventArgs, and the element may be null.
 */
using System;

namespace Velnelin.Core
{
    public class CollectionChangedEventArgs
    {
        public CollectionChangedEventArgs(CollectionChangedAction action, object element)
        {
            action_ = action;
            element_ = element;
        }

        public CollectionChangedAction Action
        {
            get
            {
                return action_;
            }
        }

        public Object Element
        {
            get
            {
                return element_;
            }
        }

        // Instance fields
        private CollectionChangedAction action_;
        private Object element_;
    }
}
