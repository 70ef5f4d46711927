/*
 * Holds a description string given at construction and exposes it read-only through
 * IAccountConfigResult, keeping null as given.
 */
namespace Velnelin.Application.UI.Controls
{
    using Velnelin.Core;

    internal class AccountConfigResult : IAccountConfigResult
    {
        private string description_ = null;

        public AccountConfigResult(string description)
        {
            description_ = description;
        }

        #region IAccountConfigResult Members

        public string Description
        {
            get { return description_; }
        }

        #endregion
    }
}
