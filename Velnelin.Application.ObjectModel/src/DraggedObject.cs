/*
 * Holds an arbitrary object being dragged. The constructor assigns it through the Value property,
 * which can later replace it, including with null.
 */
namespace Velnelin.Application.ObjectModel {
    public class DraggedObject {
        public DraggedObject(object value) {
            this.Value = value;
        }

        /// <summary>
        /// Gets or sets the Value.
        /// </summary>
        private object value_;
        public object Value {
            get { return this.value_; }
            set { this.value_ = value;}
        }
    }
}
