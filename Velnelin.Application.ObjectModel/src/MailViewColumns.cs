/*
 * A list of mail view columns with a lookup by name.
 */
using System.Collections.Generic;

namespace Velnelin.Application.ObjectModel
{
    public class MailViewColumns : List<MailViewColumn>
    {
        /// <summary>
        /// Linear scan returning the first column whose PropertyDescriptor.Name equals name
        /// exactly, or null when none does.
        /// </summary>
        public MailViewColumn GetByName(string name)
        {
            foreach (MailViewColumn col in this)
            {
                if (col.PropertyDescriptor.Name == name)
                    return col;
            }
            
            return null;
        }
    }
}
