/*
 * Read and unread counters for an id that can be linked into a hierarchy. Every change to Read or
 * Unread is passed to the parent as a difference, so a parent's totals include its children's.
 * Changing Parent moves this object's current totals from the old parent to the new one.
 */
using System;

namespace Velnelin.Core
{
  /// <summary>
  /// Implementation of <see cref="IItemCount"/>.
  /// </summary>
  public class ItemCount : IItemCount
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    public ItemCount() : this(Guid.Empty, 0, 0) {
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public ItemCount(Guid id) : this(id, 0, 0) {
    }

    /// <summary>
    /// Initializing constructor.
    /// </summary>
    /// <param name="id">Initial value of <see cref="Id"/> property.</param>
    /// <param name="read">Initial value of <see cref="Read"/> property.</param>
    /// <param name="unread">Initial value of <see cref="Unread"/> property.</param>
    public ItemCount(Guid id, int read, int unread) {
      // Values are set through the properties, so negative counts throw. No parent is set yet, so
      // nothing is passed on at this point.
      Id = id;
      Read = read;
      Unread = unread;
    }

    #region IItemCount implementation

    /// <summary>
    /// Object's id.
    /// </summary>
    public Guid Id {
      get {
        return id_;
      }
      set {
        id_ = value;
      }
    }

    /// <summary>
    /// Number of items of <see cref="Id"/> id that have been fully viewed by
    /// the user.
    /// </summary>
    public int Read {
      get {
        return read_;
      }
      set {
        // A negative count is rejected before anything changes.
        if (value < 0)
          throw new ArgumentOutOfRangeException("read");

        // The parent receives only the difference; changing Read from 3 to 5 adds 2 to the parent.
        // Because the parent is updated first, a parent that rejects its new total leaves this
        // object's value unchanged.
        if (parent_ != null)
          parent_.Read += value - read_;

        read_ = value;
      }
    }

    /// <summary>
    /// Number of items of <see cref="Id"/> id that are either unread, or have been
    /// partially viewed.  Partial view can include opening an item and viewing only
    /// a part of it.
    /// </summary>
    public int Unread {
      get {
        return unread_;
      }
      set {
        if (value < 0)
          throw new ArgumentOutOfRangeException("unread");

        // This works like Read. When the parent is itself an ItemCount, the difference keeps
        // climbing through its own Parent.
        if (parent_ != null)
          parent_.Unread += value - unread_;

        unread_ = value;
      }
    }

    /// <summary>
    /// IItemCount object responsible for keeping total numbers of read and unread items
    /// in a hierarchical collection of related objects.
    /// </summary>
    public IItemCount Parent {
      get {
        return parent_;
      }
      set {
        // The old parent gives back this object's contribution. With Read 2 and Unread 1, an old
        // parent at 12 and 5 drops to 10 and 4.
        if (parent_ != null) {
          parent_.Read -= Read;
          parent_.Unread -= Unread;
        }

        parent_ = value;

        // The new parent takes on the current totals. Setting the same parent again subtracts and
        // then adds, so its totals end up unchanged.
        if (parent_ != null) {
          parent_.Read += Read;
          parent_.Unread += Unread;
        }
      }
    }

    #endregion

    Guid id_;
    int read_;
    int unread_;
    /// <summary>
    /// A null parent means the counts stand alone and changes go nowhere else.
    /// </summary>
    IItemCount parent_;
  }
}
