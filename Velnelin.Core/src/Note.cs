/*
 * Holds a note's text, font, colors, and creation and modification times as a data item of kind
 * Note. Setters stamp LastModified with the current time when they change a value, and setting
 * LastModified marks the item dirty. The Created and LastModified setters reject any value that
 * would put creation after modification.
 */
using System;
using System.Drawing;

namespace Velnelin.Core
{
	/// <summary>
	/// INote implementation
	/// </summary>
	public class Note : DataItem, INote
	{
      public static readonly Color DefaultBackColor   = Color.Yellow;
      public static readonly Color DefaultForeColor   = Color.Black;
      
      /// <summary>
      /// A single Font instance is shared by every note without a font of its own; a null font_
      /// means this default is used.
      /// </summary>
      public static readonly Font DefaultFont         = new Font("Tahoma", 8, FontStyle.Regular);
      
      /// <summary>
      /// Constructs a plane note
      /// </summary>
      public Note()
			: this(string.Empty, null, DefaultForeColor, DefaultBackColor, DateTime.Now, DateTime.Now)
      {
      }

      /// <summary>
      /// Constructs a note with attributes
      /// </summary>
      public Note(string text, Font font, Color foreColor, Color backColor,
         DateTime created, DateTime lastModified)
         : base(DataItemKind.Note)
      {
         // Fields are written directly here, so the constructor neither checks created against
         // lastModified nor sets Dirty.
         text_ = (null != text) ? text : string.Empty;
			if (null != font)
			{
				font_       = font;
			}
			fore_ 		= foreColor;
			back_       = backColor;
         created_    = created;
         modified_   = lastModified;
      }

      /// <summary>
      /// Gets/Sets  a note's text
      /// </summary>
      public string Text
      {
         get
         {
            return text_;
         }
         set
         {
            if (null == value)
            {
               value = string.Empty;
            }
            text_ = value;
            // Unlike the other setters, Text stamps LastModified even when the new text equals the
            // old one.
            LastModified = DateTime.Now;
         }
      }

		/// <summary>
		/// Gets or sets the font for this note
		/// </summary>
		public Font Font
		{
			get
			{
				return (null != font_) ? font_ : DefaultFont;
			}
			set
			{
				// Setting null returns the note to DefaultFont, and records a change only if a
				// custom font was set before.
				if (null == value)
				{
					if (null != font_)
					{
						// default handling
						font_ = null;
						LastModified = DateTime.Now;
					}
				}
				else if (font_ != value)
				{
					font_ = value;
					LastModified = DateTime.Now;
				}
			}
		}

		public Color BackColor
		{
			get
			{
				return back_;
			}
			set
			{
				if (back_ != value)
				{
					back_ = value;
					LastModified = DateTime.Now;
				}
			}
		}

		public Color ForeColor
		{
			get
			{
				return fore_;
			}
			set
			{
				if (fore_ != value)
				{
					fore_ = value;
					LastModified = DateTime.Now;
				}
			}
		}

      public DateTime Created
      {
         get 
         { 
            return created_; 
         }
         set
         {
            // being created after the last modification is invalid
            if (value > LastModified)
            {
               throw new ArgumentOutOfRangeException("created");
            }
            else
            {
               created_ = value;
            }
         }
      }

      public DateTime LastModified
      {
         get 
         { 
            return modified_; 
         }
         set
         {
            // being modified before creation is invalid
            if (value < this.Created)
            {
               throw new ArgumentOutOfRangeException("lastModified");
            }
            modified_ = value;
            // Every accepted modification time marks the item dirty; this is how all the setters
            // above flag a change.
            Dirty = true;
         }
      }

      private string text_;
		private Font font_;
		private Color back_;
		private Color fore_;
      private DateTime created_;
      private DateTime modified_;
	}
}
