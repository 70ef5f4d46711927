/*
 * An image-valued contact field named Image with key contact.image; the parameterless constructor
 * passes a null image.
 */
using System.Drawing;

namespace Velnelin.Core.Contacts
{
    #region ContactImageField Class
    /// <summary>
    /// Contact image field
    /// </summary>
    public class ContactImageField : SimpleContactFieldImpl<Image>
    {
        #region Creator
        public ContactImageField()
            : this(null)
        {
        }

        public ContactImageField(Image value)
          : base("Image", "contact.image", value)
        {
        }
        #endregion
    }
    #endregion
}
