/*
 * Keeps one whole number as entry 0 of the inherited Values list, so the base property sees an
 * ordinary single-value property.
 */
using System.Collections.Generic;

namespace Velnelin.Core {
    public abstract class MessageIntProperty : Property {
        /// <summary>
        /// Defaults to 0, so the getter finds an entry right after construction.
        /// </summary>
        public MessageIntProperty( string name ) : this( name, 0 ) { }
        public MessageIntProperty( string name, int value )
            : base( name ) {
            Value = value;
        }

        public int Value {
            get { return (int)Values[ 0 ]; }
            set {
                // An empty list gets the value appended; otherwise entry 0 is overwritten, so this
                // setter never adds a second entry.
                if ( Values.Empty )
                    Values.Add( value );
                else
                    ( (IList<object>)Values )[ 0 ] = value;
            }
        }
    }
}
