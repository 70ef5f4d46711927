/*
 * Holds a user name, a password and a save-password flag for plain user/pass authentication, and
 * converts them to and from a property collection under the keys user, pass and savepass.
 */
using System;

namespace Velnelin.Core
{
    /// <summary>
    /// Represents simple user/pass authentication technique.
    /// </summary>
    public class PlainAuthentication : IPlainAuthentication
    {
        /// <summary>
        /// A fixed identifier for this kind of authentication, also returned through the explicit
        /// IServerAuthentication.Id.
        /// </summary>
        public static readonly Guid Id = new Guid("fad08b14-9795-4a56-8e1a-9d4da37a12ea");
        Guid IServerAuthentication.Id
        {
            get { return Id; }
        }//IServerAuthentication.Id

        public string User
        {
            get { return user_; }
            set { user_ = value; }
        }//User

        public string Pass
        {
            get { return pass_; }
            set { pass_ = value; }
        }//Pass

        public bool SavePassword
        {
            get { return savePassword_; }
            set { savePassword_ = value; }
        }//SavePassword

        public PlainAuthentication()
        {
            // Empty strings rather than null, so Serialize on a new instance writes empty values.
            user_ = "";
            pass_ = "";
        }//ctor

        #region IPropertySerializable Members

        private readonly string UserProperty = "user";
        private readonly string PassProperty = "pass";
        private readonly string SaveProperty = "savepass";

        public void Deserialize(IPropertyCollection collection)
        {
            // Reads only the first value of each property and casts it to string or bool, so the
            // collection must come from Serialize or share its layout.
            User = (string)collection[UserProperty].Values[0];
            Pass = (string)collection[PassProperty].Values[0];
            SavePassword = (bool)collection[SaveProperty].Values[0];
        }//Deserialize

        public IPropertyCollection Serialize()
        {            
            IPropertyCollection coll = new PropertyCollection();
            coll.Add(new Property(UserProperty, User));
            coll.Add(new Property(PassProperty, Pass));
            coll.Add(new Property(SaveProperty, SavePassword));
            return coll;
        }//Serialize

        #endregion

        private string user_;
        private string pass_;
        private bool savePassword_;
    }//class PlainAuthentication
}//namespace Velnelin.Core
