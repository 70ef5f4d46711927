/*
 * Content repository for rules, built over a content metadata repository. The OnAdded hook is
 * overridden with an empty body, so adding a rule adds no extra step here.
 */

namespace Velnelin.Core
{
    public sealed class RuleRepository : ContentRepositoryBase<IRule>, IRuleRepository
    {
        public RuleRepository(
                IContentMetaDataRepository repository)
            :
            base(
                repository)
        {
        }

        protected override void OnAdded(IRule rule)
        {
        }
    }
}
