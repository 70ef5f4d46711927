/*
 * An abstract property that holds one Guid value under a name chosen by the subclass, defaulting
 * to Guid.Empty.
 */
using System;

namespace Velnelin.Core {
    public abstract class MessageGuidProperty : Property {
        public MessageGuidProperty(string name) : this(name, System.Guid.Empty) {
        }

        public MessageGuidProperty(string name, System.Guid value) : base(name) {
            Value = value;
        }

        public System.Guid Value {
            get {
                return (Guid)Values[0];
            }
            // Adds on first set and overwrites slot 0 afterwards, so the getter's Values[0] read
            // is always filled after construction.
            set {
                if (Values.Empty) {
                    Values.Add(value);
                } else {
                    Values[0] = value;
                }
            }
        }
    }
}
