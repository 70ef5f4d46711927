using Velnelin.Core;


namespace Velnelin.Application.ObjectModel
{
	/// <summary>
	/// Represents a column in a mail view
	/// </summary>
	public class MailViewColumn
	{
		/// <summary>
		/// Column layout pairs a property descriptor with its position; the descriptor is fixed for
		/// the column's life.
		/// </summary>
		private IPropertyDescriptor propDesc_;
		/// <summary>
		/// Position is mutable so a view can reorder columns without rebuilding them.
		/// </summary>
		private int visible_;

		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="propDesc"></param>
		/// <param name="visible"></param>
		public MailViewColumn(IPropertyDescriptor propDesc, int visible)
		{
			propDesc_ = propDesc;
			visible_ = visible;
		}

		/// <summary>
		/// Gets a handle to the issociated property descriptor
		/// </summary>
		public IPropertyDescriptor PropertyDescriptor
		{
			get
			{
				return propDesc_;
			}
		}
		/// <summary>
		/// Gets or sets the index of the column in a view
		/// </summary>
		public int VisibleIndex
		{
			get
			{
				return visible_;
			}
			set
			{
				visible_ = value;
			}
		}
	}
}
