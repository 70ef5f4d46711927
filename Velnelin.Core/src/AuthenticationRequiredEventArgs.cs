/*
 * Event data for an authentication request on a transport account. It carries the account, a user
 * name, a password and an opaque cookie given at creation. Handlers can replace the user, password
 * and cookie and set Handled; only Account is read-only.
 */
using System;
using System.Net;

namespace Velnelin.Core
{
    public class AuthenticationRequiredEventArgs : EventArgs
    {
        /// <summary>
        /// No argument is checked, so any of them may be null.
        /// </summary>
        public AuthenticationRequiredEventArgs(
                object cookie,
                ITransportAccount account,
                String user,
                String password)
        {
            cookie_ = cookie;
            account_ = account;
            user_ = user;
            password_ = password;
        }

        public object Cookie
        {
            get
            {
                return cookie_;
            }
            set
            {
                cookie_ = value;
            }
        }

        public String User
        {
            get
            {
                return user_;
            }
            set
            {
                user_ = value;
            }
        }

        public String Password
        {
            get
            {
                return password_;
            }
            set
            {
                password_ = value;
            }
        }

        public ITransportAccount Account
        {
            get
            {
                return account_;
            }
        }

        public bool Handled
        {
            get
            {
                return handled_;
            }
            set
            {
                handled_ = value;
            }
        }

        // Instance fields
        private object cookie_;
        private String user_;
        private String password_;
        private ITransportAccount account_;
        /// <summary>
        /// Handled starts as false until a handler sets it.
        /// </summary>
        private bool handled_;
    }
}
