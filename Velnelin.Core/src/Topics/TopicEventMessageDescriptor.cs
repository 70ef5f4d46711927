/*
 * Describes how messages appear as events in a topic view: the text that names the event, which
 * fields are shown, how many body excerpt lines appear, five status images and a source folder id.
 * Each image getter falls back to a shared default loaded lazily from embedded resources when its
 * field is null. Each setter stores null when given that exact default, so only custom images are
 * kept and written out. Serialize appends nine child properties in a fixed order and Deserialize
 * reads them back by position 0–8, so the two methods must change together. The copy constructor
 * clones images so that the copy and the source never share Image objects.
 */
using System;
using System.Drawing;
using System.Globalization;

namespace Velnelin.Core.Topics
{
    public class TopicEventMessageDescriptor
    {
        #region Constants
        /// <summary>
        /// Lower and upper bounds for ExcerptLines; the setter clamps any value into 5..10.
        /// </summary>
        public const int MinExcerptLines = 5;
        public const int MaxExcerptLines = 10;
        #endregion

        #region Data Members
        /// <summary>
        /// A single shared instance with default settings; its setters are public, so a change made
        /// through it is seen by every user of Default.
        /// </summary>
        public static readonly TopicEventMessageDescriptor Default = new TopicEventMessageDescriptor();

	    private EventNameSource nameSource_;
		private EventFields fields_;
		private int lines_;
		/// <summary>
		/// Static defaults shared by all instances, loaded on first access by the Default*
		/// properties.
		/// </summary>
		private static Image defaultUnreadImage_;
		private static Image defaultReadImage_;
		private static Image defaultSentImage_;
		private static Image defaultRepliedImage_;
		private static Image defaultForwardedImage_;
		/// <summary>
		/// A null value in any of these per-instance image fields means "use the matching default";
		/// see the getters and setters below.
		/// </summary>
		private Image image_;
		private Image imageRead_;
		private Image imageSent_;
		private Image repliedImage_;
		private Image forwardedImage_;
	    /// <summary>
	    /// Stays Guid.Empty until it is set or deserialized.
	    /// </summary>
	    private Guid sourceFolderId_;

        #endregion

        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="TopicEventMessageDescriptor"/> class.
        /// </summary>
        public TopicEventMessageDescriptor() : this(EventNameSource.Subject, EventFields.All, MinExcerptLines)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TopicEventMessageDescriptor"/> class.
        /// </summary>
        public TopicEventMessageDescriptor(EventNameSource nameSource, EventFields fields, int excerptLines)
        {
            // Uses the property setters so excerptLines is clamped: 0 becomes 5, 20 becomes 10.
            // Images remain null, so the defaults are shown.
            this.NameSource = nameSource;
            this.Fields = fields;
            this.ExcerptLines = excerptLines;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TopicEventMessageDescriptor"/> class.
        /// </summary>
        public TopicEventMessageDescriptor(TopicEventMessageDescriptor other)
        {
            other.SetMissingImages();
            // Copies fields directly rather than through the setters, so lines_ keeps the source's
            // value exactly.
            this.nameSource_ = other.nameSource_;
            this.fields_ = other.fields_;	
            this.lines_ = other.lines_;	
		    // Each image gets its own clone, so disposing one descriptor's image leaves the
		    // other's intact; a null field stays null and keeps using the default.
		    this.image_ = CloneImage(other.image_);	
		    this.imageRead_ = CloneImage(other.imageRead_);	
		    this.imageSent_ = CloneImage(other.imageSent_);	
		    this.repliedImage_ = CloneImage(other.repliedImage_);	
		    this.forwardedImage_ = CloneImage(other.forwardedImage_);	
		    this.sourceFolderId_ = other.sourceFolderId_;	
        }

        /// <summary>
        /// Null in gives null out; if Clone returns something other than an Image, the as-cast also
        /// yields null.
        /// </summary>
        private Image CloneImage(Image other)
        {
            if (other == null)
            {
                return null;
            }

            return other.Clone() as Image;
        }
        #endregion

        #region TopicEventMessageDescriptor Members
	    public EventNameSource NameSource
	    {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return this.nameSource_;
            }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                this.nameSource_ = value;
            }
        }

	    public EventFields Fields
	    {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return this.fields_;
            }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                this.fields_ = value;
            }
        }

        public int ExcerptLines
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return this.lines_;
            }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                // Clamp examples: 3 becomes 5, 7 stays 7, 12 becomes 10.
                if (value < MinExcerptLines)
                    this.lines_ = MinExcerptLines;
                else if (value > MaxExcerptLines)
                    this.lines_ = MaxExcerptLines;
                else
                    this.lines_ = value;
            }
        }

	    public Image Image
	    {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                // A null field means no custom image, so the shared default is returned.
                if (this.image_ == null)
                {
                    return DefaultUnreadImage;
                }
                else
                {
                    return this.image_;
                }
            }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                // Reference comparison: assigning the default instance itself clears the field so
                // it isn't serialized as custom, but a clone of the default would be stored as
                // custom.
                if (value == DefaultUnreadImage)
                {
                    this.image_ = null;
                }
                else
                {
                    this.image_ = value;
                }
            }
        }

	    public Image ReadImage
	    {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                // Same fallback as Image, using the shared read default.
                if (this.imageRead_ == null)
                {
                    return DefaultReadImage;
                }
                else
                {
                    return this.imageRead_;
                }
            }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                // Storing null for the default read image keeps it out of Serialize's output.
                if (value == DefaultReadImage)
                {
                    this.imageRead_ = null;
                }
                else
                {
                    this.imageRead_ = value;
                }
            }
        }

	    public Image SentImage
	    {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                // Same fallback pattern, using the sent default.
                if (this.imageSent_ == null)
                {
                    return DefaultSentImage;
                }
                else
                {
                    return this.imageSent_;
                }
            }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                // Only the exact default instance is normalized to null; any other image is kept.
                if (value == DefaultSentImage)
                {
                    this.imageSent_ = null;
                }
                else
                {
                    this.imageSent_ = value;
                }
            }
        }

        public Image RepliedImage
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                // A null field falls back to the replied default.
                if (this.repliedImage_ == null)
                {
                    return DefaultRepliedImage;
                }
                else
                {
                    return this.repliedImage_;
                }
            }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                // The replied default is normalized to null, like the other images.
                if (value == DefaultRepliedImage)
                {
                    this.repliedImage_ = null;
                }
                else
                {
                    this.repliedImage_ = value;
                }
            }
        }

        public Image ForwardedImage
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                // A null field falls back to the forwarded default.
                if (this.forwardedImage_ == null)
                {
                    return DefaultForwardedImage;
                }
                else
                {
                    return this.forwardedImage_;
                }
            }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                // The forwarded default is normalized to null, so only a custom image is
                // serialized.
                if (value == DefaultForwardedImage)
                {
                    this.forwardedImage_ = null;
                }
                else
                {
                    this.forwardedImage_ = value;
                }
            }
        }

        public void SetMissingImages()
        {
        }

	    public Guid SourceFolderId
	    {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return this.sourceFolderId_;
            }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                this.sourceFolderId_ = value;
            }
        }
        #endregion

        #region ISerializable Members
        /// <summary>
        /// Reads child properties 0..8 in Serialize's order, each holding its text as its first
        /// value. Enum.Parse accepts the names that ToString produced, including combined flags:
        /// Subject|Sender is written as "Subject, Sender" and parses back to 3.
        /// </summary>
        public void Deserialize(IProperty state)
        {
            this.nameSource_ = (EventNameSource)Enum.Parse(typeof(EventNameSource),
		    (state.Values[0] as IProperty).Values[0] as string);
            this.fields_ = (EventFields)Enum.Parse(typeof(EventFields), 
		    (state.Values[1] as IProperty).Values[0] as string);
		    // Assigned directly, bypassing the clamp, so a stored value outside 5..10 is kept as
		    // is.
		    this.lines_ = Int32.Parse((state.Values[2] as IProperty).Values[0] as string, CultureInfo.InvariantCulture);
            // An empty string leaves the field null, which restores the default image.
            this.image_ = DeserializeImageProperty(state, 3);
            this.imageRead_ = DeserializeImageProperty(state, 4);
            this.imageSent_ = DeserializeImageProperty(state, 5);
            this.repliedImage_ = DeserializeImageProperty(state, 6);
            this.forwardedImage_ = DeserializeImageProperty(state, 7);
            // Converts back the text that IdToString wrote during Serialize.
            this.sourceFolderId_ = Utility.StringToId((state.Values[8] as IProperty).Values[0] as string);

            this.SetMissingImages();
        }

	    /// <summary>
	    /// Appends to state.Values, so an empty state yields the indices 0..8 that Deserialize
	    /// expects; existing values would shift them.
	    /// </summary>
	    public void Serialize(IProperty state)
        {
            this.SetMissingImages();
            state.Values.Add(new Property("name-source", this.nameSource_.ToString()));
            state.Values.Add(new Property("fields", this.fields_.ToString()));
            // InvariantCulture here and in Deserialize keeps the number readable whatever the
            // user's locale.
            state.Values.Add(new Property("body-excerpt-lines", this.lines_.ToString(CultureInfo.InvariantCulture)));
            // Images still at their default are null here and are written as empty strings by
            // SerializeImage.
            state.Values.Add(new Property("image-unread", SerializeImage(this.image_)));
            state.Values.Add(new Property("image-read", SerializeImage(this.imageRead_)));
            state.Values.Add(new Property("image-sent", SerializeImage(this.imageSent_)));
            state.Values.Add(new Property("image-replied", SerializeImage(this.repliedImage_)));
            state.Values.Add(new Property("image-forwarded", SerializeImage(this.forwardedImage_)));
            state.Values.Add(new Property("source-folder-id", Utility.IdToString(this.sourceFolderId_)));
        }
        #endregion

        #region Default Images
	    static public Image DefaultUnreadImage
	    {
		    get
		    {
                // Loaded from the embedded resource on first use, then reused by every instance.
                if (defaultUnreadImage_ == null)
                {
                    defaultUnreadImage_ = Utility.GetEmbeddedImage("Email_Unread.png");
                }

                return defaultUnreadImage_;
		    }
        }

	    static public Image DefaultReadImage
	    {
		    get
		    {
                if (defaultReadImage_ == null)
                {
                    defaultReadImage_ = Utility.GetEmbeddedImage("Email_Read.png");
                }

                return defaultReadImage_;
		    }
        }

	    static public Image DefaultSentImage
	    {
		    get
		    {
                if (defaultSentImage_ == null)
                {
                    defaultSentImage_ = Utility.GetEmbeddedImage("Email_Sent.png");
                }

                return defaultSentImage_;
		    }
        }

	    static public Image DefaultRepliedImage
	    {
		    get
		    {
                if (defaultRepliedImage_ == null)
                {
                    defaultRepliedImage_ = Utility.GetEmbeddedImage("Email_Replied.png");
                }

                return defaultRepliedImage_;
		    }
        }

	    static public Image DefaultForwardedImage
        {
		    get
		    {
                if (defaultForwardedImage_ == null)
                {
                    defaultForwardedImage_ = Utility.GetEmbeddedImage("Email_Forwarded.png");
                }

                return defaultForwardedImage_;
		    }
	    }
        #endregion

        #region Other Methods
        private static Image DeserializeImageProperty(IProperty state, int propertyIndex)
        {
            // The entry's first value must be a string; a null or empty value yields null, meaning
            // the default image.
            string text = (state.Values[propertyIndex] as IProperty).Values[0] as string;
            Image result = null;
            if (text != null && text.Length > 0)
            {
                result = Utility.StringToImage(text);
            }
            return result;
        }

        private static string SerializeImage(Image image)
        {
            string result = Utility.ImageToString(image);
            // A null result becomes an empty string, so every image property holds a string that
            // Deserialize can test for length.
            if (result == null)
                result = String.Empty;

            return result;
        }
        #endregion

        #region Nested Types
        /// <summary>
        /// Bit flags that can be combined; All is 31, the sum 1+2+4+8+16 of the five fields.
        /// </summary>
        [Flags]
        public enum EventFields
	    {
            None = 0, 
            Subject = 1, 
            Sender = 2, 
            SentDate = 4, 
            RecvDate = 8, 
            BodyExcerpt = 16,
	        All = 31,
            // Outside All: the rule creation view clears it for descriptors it auto-generates.
            TopicType = 32
        }

        /// <summary>
        /// A single choice rather than flags; values can't be combined.
        /// </summary>
        public enum EventNameSource
	    {
		    Subject,
		    Sender,
		    Both
	    }
        #endregion
    }
}
