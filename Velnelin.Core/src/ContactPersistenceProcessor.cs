/*
 * Persists inbound contact content through the contact manager's provider. When the processing
 * context asks for it, the contact also becomes a topic in each category mapped to it. For a
 * contact with a non-blank e-mail address, each topic gets an Inbox subfolder per category and
 * topic. It also gets an event descriptor holding an inbound and an outbound message rule for each
 * address. Initialize must run before Process, since it captures the provider and the metadata
 * repository.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using Velnelin.Core.Contacts;
using Velnelin.Core.Topics;
namespace Velnelin.Core {
	public sealed class ContactPersistenceProcessor : ContentProcessorBase {
		public ContactPersistenceProcessor() : base( new Guid( "{2cf0b99b-c6c0-4be1-adad-4c9e316fcedc}" ), "ContactPersistenceProcessor", "" ) {
		}

		/// <summary>
		/// Throws InvalidOperationException when the contact manager has no provider, so the
		/// processor cannot run without one.
		/// </summary>
		protected override void Initialize() {
			base.Initialize();
			provider_ = ContactManager.Instance.Provider;
			if( null == provider_ ) {
				throw new InvalidOperationException();
			}
			repository_ = Context.GetPlugin<IContentMetaDataRepository>();
		}

		public override ProcessingStage SupportedStages {
			get { return ProcessingStage.InboundContentPersister; }
		}

		public override bool Supports( IContentType contentType ) {
			return contentType.Type == VelnelinContentTypes.Contact.Type;
		}

		/// <summary>
		/// The contact is saved before any topic work, so it stays persisted even when no topic is
		/// created or a later step throws.
		/// </summary>
		public override void Process( IContent content, IContentProcessorContext context ) {
			Utility.EnsureNotNull( content, "content" );
			Utility.EnsureNotNull( context, "context" );

			String type = content.ContentType.Type;
			Contact outboundContact = content.Content as Contact;
			if( VelnelinContentTypes.Contact.Type != type || null == outboundContact ) {
				throw new InvalidOperationException();
			}

			bool createTopicForContact = false;
			Dictionary<IContact, List<ICategory>> contactCategoryMapping = null;
			context.State.TryGet<bool>( "CreateTopicForContact", out createTopicForContact );
			context.State.TryGet<Dictionary<IContact, List<ICategory>>>( "ContactCategoryMappings", out contactCategoryMapping );
			((ITypedDataProvider<IContact, IContactCollection>) provider_).Save( outboundContact );

			List<ICategory> categories = null;
			if( createTopicForContact ) {
				// A topic is made only if the flag is set, the mapping holds this contact and its
				// file-as name is non-empty. For example, a set flag with the contact absent from
				// the mapping gives false, and Process returns right after the save.
				createTopicForContact = null != contactCategoryMapping && contactCategoryMapping.TryGetValue(outboundContact, out categories);
				if (createTopicForContact) {
					createTopicForContact = outboundContact.PersonalInfo.FileNameAs.Length > 0;
				}
			}

			if( !createTopicForContact ) {
				return;
			}

			// categories is non-null here because TryGetValue succeeded. Each category gets its
			// own topic, named from the file-as and full names, with the category image and a link
			// back to the contact.
			foreach( ICategory category in categories) {
				IPersonalInfo personalInfo = outboundContact.PersonalInfo;
				String fileAs = personalInfo.FileNameAs;
				String fullName = personalInfo.FullName;
				RichTopic topic = new RichTopic( fileAs, fullName );
				topic.AccessNoteEventDescriptor();
				topic.Image = category.Image;
				topic.LinkedContact = outboundContact;
				category.Topics.Add( topic );

				if( outboundContact.HasEmails ) {
					IEmailAddressCollection emailAddresses = outboundContact.EmailAddresses;

					// Check to see if any emails are defined
					bool hasEmails = false;
					// Empty or whitespace-only addresses do not count, so a contact with only
					// blank addresses gets a topic but no folders or rules.
					foreach( IEmailAddress emailAddress in Utility.Enumerate<IEmailAddress>(emailAddresses) ) {
						if (emailAddress.EmailAddress.Trim().Length > 0) {
							hasEmails = true;
							break;
						}
					}

					if (hasEmails) {
						IFolder folder = null;
						// Any failure while finding the inbox or creating folders is logged and
						// leaves folder null. The rules below are then built without a
						// move-to-folder action.
						try {
							bool folderCreated = false;
							if (null == inbox_) {
								inbox_ = FolderManager.Instance.Folders.FindFolder(FolderKind.Inbox);
							}

							IFolder categoryFolder = inbox_;
							IFolder topicFolder = FindOrCreateFolder(categoryFolder, category.Name, ref folderCreated);
							IFolder cafolder = FindOrCreateFolder(topicFolder, topic.Name, ref folderCreated);
							folder = cafolder;
							// Each FindOrCreateFolder call resets the flag, so here it reflects
							// only whether the topic folder was just created.
							if (folderCreated) {
								// Force a folder view refresh
								try {
									context.PluginContext.Shell.RefreshFolder(cafolder);
								} catch (Exception ex) {
									BugTracker.Logger.ErrorFormat("Exception caught: {0}",ex.ToString());
								}
							}
						} catch( Exception ex ) {
							BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
						}
						// One fresh suffix names both the event descriptor and its item
						// descriptor, so each pass over a category gets unique names.
						String descriptorSuffix = Utility.NewIdString();

						String eventDescriptorName = String.Format( "ImportedEventDesc_{0}", descriptorSuffix );
						String eventItemDescriptorName = String.Format( "ImportedEventItemDesc_{0}", descriptorSuffix );

						TopicEventMessageDescriptor messageDescriptor = new TopicEventMessageDescriptor();
						messageDescriptor.SetMissingImages();
						System.Drawing.Image messageDescriptorImage = messageDescriptor.Image;

						TopicEventDescriptor eventDescriptor = new TopicEventDescriptor( eventDescriptorName, "", TopicEventDescriptorType.PointInTime );
						eventDescriptor.Image = messageDescriptorImage;
						eventDescriptor.MessageDescriptor = messageDescriptor;

						TopicEventItemDescriptor eventItemDescriptor = new TopicEventItemDescriptor( eventItemDescriptorName );
						eventItemDescriptor.Image = messageDescriptorImage;
						TopicEventItemFieldDescriptorCollection eventItemFieldDescriptors = eventItemDescriptor.FieldDescriptors;
						eventItemFieldDescriptors.Add( new TopicEventItemFieldDescriptor( "Subject", "E-mail subject" ) );
						eventItemFieldDescriptors.Add( new TopicEventItemFieldDescriptor( "From", "Sender's e-mail address" ) );
						eventItemFieldDescriptors.Add( new TopicEventItemFieldDescriptor( "To", "Recipients e-mail addresses" ) );
						eventItemFieldDescriptors.Add( new TopicEventItemFieldDescriptor( "Sent", "Date sent") );
						eventItemFieldDescriptors.Add( new TopicEventItemFieldDescriptor( "Received", "Date received") );
						eventItemFieldDescriptors.Add( new TopicEventItemFieldDescriptor( "Excerpt", "E-mail body excerpt") );
						eventDescriptor.ItemDescriptors.Add( eventItemDescriptor );
						topic.EventDescriptors.Add( eventDescriptor );

						foreach( IEmailAddress emailAddress in Utility.Enumerate<IEmailAddress>(emailAddresses) ) {
							String dispName = emailAddress.EmailAddress;
							if (emailAddress.DisplayName.Trim().Length > 0) {
								dispName = emailAddress.DisplayName;
							}

							ITopicEventDescriptor eventDescriptor2 = eventDescriptor;
							// The inbound rule matches the sender and may move the message to the
							// folder. It then creates correlation rules for the event descriptor
							// and generates topic events for the item descriptor.
							Rule rule = new Rule( String.Format( "ImportedInboundRule_{0}", emailAddress.EmailAddress ), String.Format( "E-mails from {0}", dispName ) );
							rule.Direction = ContentDirection.Inbound;
							rule.IsUserDefined = true;
							rule.SupportedContentType = VelnelinContentTypes.Message;
							rule.Add( new MessageFromCondition( new String[] { emailAddress.EmailAddress } ) );
							if (null != folder) {
								rule.Add(new MessageActionMoveToFolder(folder));
							}
							rule.Add( new MessageActionCreateCorrelationRules( eventDescriptor2 ) );
							rule.Add( new MessageActionGenerateEmailTopicEvents( eventItemDescriptor.DataId, messageDescriptor ) );
							eventItemDescriptor.Rules.Add( rule );

							// The outbound rule matches recipients instead and has no
							// correlation-rule action.
							rule = new Rule( String.Format( "ImportedOutboundRule_{0}", emailAddress.EmailAddress ), String.Format( "E-mails sent to {0}", dispName ) );
							rule.Direction = ContentDirection.Outbound;
							rule.IsUserDefined = true;
							rule.SupportedContentType = VelnelinContentTypes.Message;
							rule.Add( new MessageToCondition( new String[] { emailAddress.EmailAddress } ) );
							if (null != folder) {
								rule.Add(new MessageActionMoveToFolder(folder));
							}
							rule.Add( new MessageActionGenerateEmailTopicEvents( eventItemDescriptor.DataId, messageDescriptor ) );
							eventItemDescriptor.Rules.Add( rule );
						}
					}
				}

				// The category is added to the context on every pass, whether or not e-mail rules
				// were built.
				context.Add(category);
			}
		}

		/// <summary>
		/// Returns the first direct child folder whose name matches exactly. Otherwise it creates
		/// one, moves it under parent through the folder provider and sets folderCreated.
		/// </summary>
		private IFolder FindOrCreateFolder(IFolder parent, String folderName, ref bool folderCreated) {
			folderCreated = false;
			IFolder retval = null;
			foreach (IDataItem dataItem in parent.Items) {
				IFolder dataFolder = dataItem as IFolder;
				if (null != dataFolder && dataFolder.Name == folderName) {
					retval = dataFolder;
					break;
				}
			}
			if (null == retval) {
				retval = new Folder(folderName);
				IFolderDataProvider folderProvider = FolderProvider;
				folderProvider.Move(retval, parent);
				folderCreated = true;
			}
			return retval;
		}

		private IFolderDataProvider FolderProvider {
			get {
				if (null == folderProvider_) {
					folderProvider_ = Context.GetPlugin<IFolderDataProvider>();
				}
				return folderProvider_;
			}
		}

		/// <summary>
		/// Double-checked search for a category named exactly "VIP". When none exists it returns
		/// null, and the next call searches again.
		/// </summary>
		private ICategory VipCategory {
			get {
				if( null == vip_ ) {
					lock( guard_ ) {
						if( null == vip_ ) {
							ICategory vip = null;
							// Check to see if the Vip category exists already
							foreach( ICategory category in repository_.Categories ) {
								if( category.Name == "VIP" ) {
									vip = category;
									Thread.MemoryBarrier();
									break;
								}
							}
							if( null != vip ) {
								vip_ = vip;
							}
						}
					}
				}
				return vip_;
			}
		}

		private IFolderDataProvider folderProvider_;
		private IContactDataProvider provider_;
		private IContentMetaDataRepository repository_;
		private ICategory vip_;
		private IFolder inbox_;
		private object guard_ = new object();
	}
}
