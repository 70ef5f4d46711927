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

        [Fact]
        public void DeletingAChannelDeletesTheRulesOfItsTopics()
        {
            IContentDataProvider content = db_.Context.GetPlugin<IContentDataProvider>();
            Category category = new Category("Space", "Space things");
            RichTopic topic = new RichTopic("Apollo", "Moon project");
            TopicEventDescriptor descriptor = new TopicEventDescriptor("Apollo/Event", "", TopicEventDescriptorType.PointInTime);
            TopicEventItemDescriptor item = new TopicEventItemDescriptor("Apollo/Item");
            Rule rule = new Rule("Apollo mail", "Mail about Apollo");
            item.Rules.Add(rule);
            descriptor.ItemDescriptors.Add(item);
            topic.EventDescriptors.Add(descriptor);
            category.Topics.Add(topic);
            CategoryCollection categories = new CategoryCollection();
            categories.Add(category);
            content.Save(categories);
            db_.Reopen();
            content = db_.Context.GetPlugin<IContentDataProvider>();
            Assert.NotNull(Find(content, rule.DataId));

            content.Delete(category);
            db_.Reopen();

            Assert.Null(Find(db_.Context.GetPlugin<IContentDataProvider>(), rule.DataId));
        }
    }
}
