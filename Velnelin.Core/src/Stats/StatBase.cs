namespace Velnelin.Core.Stats
{
    /// <summary>
    /// Base of the usage statistics; each stat is known by its key.
    /// </summary>
    public abstract class StatBase
    {
        private readonly string key_;

        protected StatBase(string key)
        {
            key_ = Utility.NotNull(key, "key");
        }

        public string Key
        {
            get { return key_; }
        }
    }
}
