using System;

using Velnelin.Core.Configuration;

namespace Velnelin.Core
{
    /// <summary>
    /// The junk filter: the first step of inbound mail. The sender lists decide first (a safe sender
    /// passes, a blocked one is spam); otherwise the Bayesian classifier does, once it has been
    /// trained enough. Junk is flagged and, as the junk settings say, left where it is or filed into
    /// the Junk folder. While the classifier still needs examples of good mail, mail that is not
    /// junk teaches it, as not spam and as not phishing.
    /// </summary>
    public sealed class SpamFilterProcessor : ContentProcessorBase
    {
        public SpamFilterProcessor()
            : base(new Guid("{c7f4a2e6-1d83-4b59-a0e2-6f9d3b8c5a14}"), "Junk Filter", "Flags spam and phishing mail.")
        {
        }

        public override ProcessingStage SupportedStages
        {
            get { return ProcessingStage.InboundContentFilter; }
        }

        public override bool Supports(IContentType contentType)
        {
            return contentType.Type == VelnelinContentTypes.Message.Type;
        }

        public override void Process(IContent content, IContentProcessorContext context)
        {
            IMessage message = content as IMessage;
            JunkMailSettings settings = ConfigurationManager.Instance.JunkSettings;
            if (message == null || settings.Action == JunkMailSettings.JunkMailActions.Ignore)
                return;

            IClassificationManager classifier = ClassificationManager.Instance;
            MessageFlags junk = MessageFlags.None;
            switch (classifier.GetSenderAllowance(message))
            {
                case SenderListAllowance.NotAllowed:
                    junk = MessageFlags.Spam;
                    break;
                case SenderListAllowance.Undefined:
                    if (!classifier.InPhishTrainingMode && classifier.IsPhish(message))
                        junk = MessageFlags.Phish;
                    else if (!classifier.InSpamTrainingMode && classifier.IsSpam(message))
                        junk = MessageFlags.Spam;
                    break;
            }

            if (junk == MessageFlags.None)
            {
                if (classifier.NeedsAutomaticNonSpamTraining)
                    classifier.TeachNonSpam(message);
                if (classifier.NeedsAutomaticNonPhishTraining)
                    classifier.TeachNonPhish(message);
                return;
            }

            message.MessageFlags |= junk;
            if (settings.Action == JunkMailSettings.JunkMailActions.MarkAndMove)
                context.State["PreferredPersistenceFolder"] = FolderManager.Instance.GetFolder(FolderKind.Junk);
        }
    }
}
