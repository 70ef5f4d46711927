using System;
using Velnelin.Core;
using Xunit;

namespace Velnelin.Tests
{
    [Collection("Persistence")]
    public sealed class WindowRulesTests
    {
        private readonly PersistenceFixture db_;

        public WindowRulesTests(PersistenceFixture db)
        {
            db_ = db;
        }

        private static IRule Find(IContentDataProvider content, Guid id)
        {
            foreach (IRule rule in content.LoadRules(new DataFilter()))
            {
                if (rule.DataId == id)
                    return rule;
            }
            return null;
        }

        [Fact]
        public void RuleDeletedThroughTheContentProviderStaysDeletedAfterReopening()
        {
            IContentDataProvider content = db_.Context.GetPlugin<IContentDataProvider>();
            Rule kept = new Rule("Keep me", "Stays");
            Rule gone = new Rule("Delete me", "Goes");
            RuleCollection rules = new RuleCollection();
            rules.Add(kept);
            rules.Add(gone);
            content.Save(rules);

            db_.Reopen();
            content = db_.Context.GetPlugin<IContentDataProvider>();
            content.Delete(Find(content, gone.DataId));
            db_.Reopen();

            content = db_.Context.GetPlugin<IContentDataProvider>();
            Assert.Null(Find(content, gone.DataId));
            Assert.NotNull(Find(content, kept.DataId));
        }
    }
}
