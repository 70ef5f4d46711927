/*
 * Runs a modal "Edit topic" dialog for one topic and, when the topic carries a rule, a nested
 * "Edit rule" dialog that rewrites that rule and saves the topic. Initialize must be called first:
 * it stores the topic and creates the collection of rules to run. Execute builds the topic view
 * and relays the view's contact-part request events through this controller's own events. It
 * re-shows the dialog until the name is free or the user cancels, then unhooks the relays and
 * copies the view's values onto the topic. The rule path depends on FindTopicRule having filled
 * the rule, item descriptor and message descriptor fields.
 */
using System;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Collections.Generic;

using Velnelin.Application.ObjectModel;

using Velnelin.Core;
using Velnelin.Core.Contacts;
using Velnelin.Core.Topics;



namespace Velnelin.Plugins.Rules.Controllers
{
	/// <summary>
	/// Both the topic view and the rule edit view receive this controller through their Initialize
	/// calls, so the public properties below are the state shared with them.
	/// </summary>
	internal class TopicEditingController: ControllerBase, ITopicEditingController, ISupportContactPartRequests
	{
		#region -- Contact part requests code -----------
		// Contact parts request event handlers..........................

		private ImRequestEventHandler imRequest_;
		/// <summary>
		/// Each backing delegate stays null until a handler is added, which is why every forwarder
		/// checks for null before invoking.
		/// </summary>
		private EmailRequestEventHandler emailRequest_;
		private PhoneRequestEventHandler phoneRequest_;
		private WebRequestEventHandler webRequest_;
		private AddressRequestEventHandler addressRequest_;

		#region ISupportContactPartRequests Members


		public event ImRequestEventHandler ImRequest
		{
			// Synchronized on an instance accessor locks on the controller itself, so adds and
			// removes for all five events are serialized against each other.
			[MethodImpl( MethodImplOptions.Synchronized )]
			add
			{
				imRequest_ += value;
			}
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove
			{
				imRequest_ -= value;
			}
		}

		public event EmailRequestEventHandler EmailRequest
		{
			[MethodImpl( MethodImplOptions.Synchronized )]
			add
			{
				emailRequest_ += value;
			}
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove
			{
				emailRequest_ -= value;
			}
		}

		public event PhoneRequestEventHandler PhoneRequest
		{
			[MethodImpl( MethodImplOptions.Synchronized )]
			add
			{
				phoneRequest_ += value;
			}
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove
			{
				phoneRequest_ -= value;
			}
		}

		public event WebRequestEventHandler WebRequest
		{
			[MethodImpl( MethodImplOptions.Synchronized )]
			add
			{
				webRequest_ += value;
			}
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove
			{
				webRequest_ -= value;
			}
		}

		public event AddressRequestEventHandler AddressRequest
		{
			[MethodImpl( MethodImplOptions.Synchronized )]
			add
			{
				addressRequest_ += value;
			}
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove
			{
				addressRequest_ -= value;
			}
		}
		#endregion
		#endregion

		#region Execute	///////////////////////////////////////////////////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Returns false when the user cancels the topic dialog and true once the view's values
		/// have been written into the topic.
		/// </summary>
		public override bool Execute()
		{
			IViewRepository viewRepository = Shell.ConfigurationManager.PluginContext.GetPlugin<IViewRepository>();
			Velnelin.Plugins.Rules.Views.ITopicView topicView = viewRepository.CreateView<Velnelin.Plugins.Rules.Views.ITopicView>();
			// The view is initialized with this controller before its ContactPartRequests source
			// is read and hooked.
			topicView.Initialize( this );

			//
			// HANDLE CONTACT PART REQUEST EVENTS.
			//
			ISupportContactPartRequests supportContactPartRequests = topicView.ContactPartRequests;
			// A request raised inside the view reaches whoever subscribed to this controller's
			// matching event, with the original sender and arguments passed through unchanged.
			supportContactPartRequests.PhoneRequest	+= new Velnelin.Core.Contacts.PhoneRequestEventHandler( OnForwardPhoneRequest );
			supportContactPartRequests.EmailRequest	+= new Velnelin.Core.Contacts.EmailRequestEventHandler( OnForwardEmailRequest );
			supportContactPartRequests.ImRequest		+= new Velnelin.Core.Contacts.ImRequestEventHandler( OnForwardImRequest );
			supportContactPartRequests.WebRequest	+= new Velnelin.Core.Contacts.WebRequestEventHandler( OnForwardWebRequest );
			supportContactPartRequests.AddressRequest+= new Velnelin.Core.Contacts.AddressRequestEventHandler( OnForwardAddressRequest );

			// A topic whose events come from a rule offers that rule for editing.
			if( FindTopicRule() )
				topicView.EditRuleClick += new EventHandler( OnEditRule );

			Form form = Velnelin.Core.Utility.CreateDialog( topicView.UserInterface, "Edit topic", WindowFlags.MinimizeButton );
			DialogResult result = DialogResult.OK;
			// The same form is shown again after a duplicate-name warning, so the user can correct
			// the name.
			while( true )
			{
				result = form.ShowDialog();
				if( DialogResult.Cancel == result )
				{
					form.Dispose();
					return false;
				}

				IContentMetaDataRepository pp = Shell.ConfigurationManager.PluginContext.GetPlugin<IContentMetaDataRepository>();
				// Keeping the current name short-circuits past the Exists check. For example,
				// renaming "Inbox" to "Work" while the category already holds "Work" shows the
				// warning and loops, while leaving the name as "Inbox" leaves the loop.
				if( topicView.TopicName != topic_.Name && topic_.Category.Topics.Exists(topicView.TopicName) )
				{
					string warning = string.Format( "\r\nTopic '{0}' already exist.\r\nPlease, use another topic name.", topicView.TopicName );
					DevExpress.XtraEditors.XtraMessageBox.Show( form, warning, string.Format( "Velnelin - {0}", form.Text ), MessageBoxButtons.OK, MessageBoxIcon.Warning );
				}
				else
				{
					break;
				}
			}
			
			// deregister those poor event handlers from the "orphaned" topic view, in order
			// not to leave memory leaks behind..........
			supportContactPartRequests.PhoneRequest		-= new Velnelin.Core.Contacts.PhoneRequestEventHandler( OnForwardPhoneRequest );
			// Removal matches on target and method, so the new delegate instances unhook the ones
			// added before the dialog.
			supportContactPartRequests.EmailRequest		-= new Velnelin.Core.Contacts.EmailRequestEventHandler( OnForwardEmailRequest );
			supportContactPartRequests.ImRequest			-= new Velnelin.Core.Contacts.ImRequestEventHandler( OnForwardImRequest );
			supportContactPartRequests.WebRequest		-= new Velnelin.Core.Contacts.WebRequestEventHandler( OnForwardWebRequest );
			supportContactPartRequests.AddressRequest	-= new Velnelin.Core.Contacts.AddressRequestEventHandler( OnForwardAddressRequest );
			// The topic's name, description, image and linked contact change only here, after a
			// confirmed dialog with a free name.
			Topic topic = topic_;
			topic.Name = topicView.TopicName;
			topic.Description = topicView.TopicDescription;
			topic.Image = topicView.Image;
			topic.LinkedContact = topicView.Contact;
			form.Dispose();

			return true;
		}
		#endregion



		#region -- Forwarders that are involved in the Contact part request event infrastructure.----------------------------------


		/// <summary>
		/// With no subscriber on the controller, the request is dropped without effect.
		/// </summary>
		private void OnForwardWebRequest( object sender, WebRequestEventArgs eventArgs )
		{
			if( null != webRequest_)
			{
				webRequest_( sender, eventArgs );
			}
		}

		private void OnForwardImRequest( object sender, ImRequestEventArgs eventArgs )
		{
			if( null != imRequest_ )
			{
				imRequest_( sender, eventArgs );
			}
		}

		private void OnForwardEmailRequest( object sender, EmailRequestEventArgs eventArgs )
		{
			if( null != emailRequest_ )
			{
				emailRequest_( sender, eventArgs );
			}
		}

		private void OnForwardPhoneRequest( object sender, PhoneRequestEventArgs eventArgs )
		{
			if( null != phoneRequest_ )
			{
				phoneRequest_( sender, eventArgs );
			}
		}

		private void OnForwardAddressRequest( object sender, AddressRequestEventArgs eventArgs )
		{
			if( null != addressRequest_ )
			{
				addressRequest_( sender, eventArgs );
			}
		}
		#endregion

		#region Data members    ///////////////////////////////////////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Filled on first use by the ContentProvider property.
		/// </summary>
		private IContentDataProvider			contentProvider_;

		/// <summary>
		/// Set by Initialize. The rule, message descriptor and item descriptor fields below are
		/// written only by FindTopicRule.
		/// </summary>
		private Topic													topic_;
		private TopicEventMessageDescriptor				desc_;
		private Rule													rule_;
		private ITopicEventItemDescriptor				eventItemDescriptor_;


		#region event topic stuff.....................

		/// <summary>
		/// A null topic is rejected by EnsureNotNull, and a topic that is not a Topic fails the
		/// cast. Each call also starts a new empty rules-to-run collection, dropping any rules
		/// queued before.
		/// </summary>
		public virtual void Initialize( ITopic topic )
		{
			Utility.EnsureNotNull( topic, "topic" );
			topic_ = (Topic)topic;
			rulesToRun_ = new RuleCollection();
		}

		public ITopic Topic
		{
			get
			{
				return topic_;
			}
		}
		#endregion

		#region whatever.............................

		/// <summary>
		/// Stays null until FindTopicRule succeeds; after that it is never null because of the
		/// Default fallback.
		/// </summary>
		public TopicEventMessageDescriptor MessageDescriptor
		{
			get
			{
				return desc_;
			}
		}

		public IRule CurrentlyEditedRule
		{
			get
			{
				return rule_;
			}
		}

		public ITopicEventItemDescriptor CurrentlyEditedTopicEventItemDescriptor
		{
			get
			{
				return eventItemDescriptor_;
			}
		}
		#endregion

		#endregion

		#region Default rule definition parameters.........................

		/// <summary>
		/// Null until the rule dialog is confirmed, then replaced with whatever the view returned.
		/// </summary>
		private IFolderCollection								runFolders_;
		private RuleCollection									rulesToRun_;


		#region properties..................................


		public IFolderCollection RunFolders
		{
			get
			{
				return runFolders_;
			}
		}

		/// <summary>
		/// Get the collection of rules to run in the scenario containing the rules you edit here. this is the complete set
		/// of rule you add the rule to, as I need to check for duplicate rules......
		/// </summary>
		public IRuleCollection RulesToRun
		{
			get
			{
				return rulesToRun_;
			}
		}
		#endregion
		#endregion

		#region private service method...............

		/// <summary>
		/// Picks the first rule of the topic's event item descriptors, with its item descriptor
		/// and the message descriptor of its event descriptor.
		/// </summary>
		private bool FindTopicRule()
		{
			// Only a RichTopic has event descriptors, so other topics never get the edit-rule
			// option.
			RichTopic topic = topic_ as RichTopic;
			if( null == topic )
				return false;
			foreach( ITopicEventDescriptor descriptor in topic.EventDescriptors )
			{
				foreach( ITopicEventItemDescriptor item in descriptor.ItemDescriptors )
				{
					foreach( IRule rule in item.Rules )
					{
						// The field is assigned before the type check, so an entry that is not a
						// Rule leaves it null while the search goes on. The first Rule found, in
						// descriptor, item, rule order, wins.
						rule_ = rule as Rule;
						if( null == rule_ )
							continue;
						eventItemDescriptor_ = item;
						// A descriptor without its own message descriptor falls back to Default.
						desc_ = descriptor.MessageDescriptor != null ? descriptor.MessageDescriptor : TopicEventMessageDescriptor.Default;
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Shows the rule editing view for the topic's rule; OK writes the edit into the rule and
		/// the topic.
		/// </summary>
		private void OnEditRule( object sender, EventArgs e )
		{
			IViewRepository viewRepository = Shell.ConfigurationManager.PluginContext.GetPlugin<IViewRepository>();
			Velnelin.Plugins.Rules.Views.IRuleEditView view = viewRepository.CreateView<Velnelin.Plugins.Rules.Views.IRuleEditView>();
			view.Initialize( this );
			Form dlg = Velnelin.Core.Utility.CreateDialog( view.UserInterface, "Edit rule" );
			// When the click comes from a Control, its form owns the rule dialog; otherwise the
			// dialog is shown without an owner.
			Control owner = sender as Control;
			if( DialogResult.OK == dlg.ShowDialog( owner != null ? owner.FindForm() : null ) )
				FixItemDescriptorRules( view );
			dlg.Dispose();
		}

		/// <summary>
		/// Relies on FindTopicRule's results: the topic must be a RichTopic, and the item
		/// descriptor must be a TopicEventItemDescriptor whose event descriptor is a
		/// TopicEventDescriptor. OnEditRule is only hooked after FindTopicRule succeeds. The new
		/// message descriptor and dirty marks are applied first, then each condition or action is
		/// removed and re-added.
		/// </summary>
		private void FixItemDescriptorRules( Velnelin.Plugins.Rules.Views.IRuleEditView view )
		{
			TopicEventMessageDescriptor											desc = view.MessageEventDescriptor;
			RichTopic																			topic = this.topic_ as RichTopic;
			TopicEventItemDescriptor												tid = this.eventItemDescriptor_ as TopicEventItemDescriptor;
			TopicEventDescriptor														te = tid.EventDescriptor as TopicEventDescriptor;
			te.MessageDescriptor													= desc;
			te.DirtyFlags																|= TopicEventDescriptorDirtyFlags.MessageDescriptor;

			topic.RichDirtyFlags													|= RichTopicDirtyFlags.EventDescriptors;
			tid.Dirty																= true;

			Rule																			rule = rule_;
			// Removing the original before adding lets an edited condition replace the old one
			// rather than sit beside it. For example, changing the senders from one address to
			// another leaves only a single condition, holding the new address.
			if( view.HadSendersCondition )
			{
				rule.Remove( view.OriginalSendersCondition );
			}

			if( view.HasSendersCondition )
			{
				IStringCollection													z = view.Senders;
				IRuleCondition														condition = null;
				// The same sender list becomes either a sender condition or a from condition,
				// depending on the view's choice.
				if( true == view.UseSenderInsteadOfFrom )
				{
					condition															= new MessageSenderCondition( Utility.ToArray<string>( z ) );
				}
				else
				{
					condition															= new MessageFromCondition( Utility.ToArray<string>( z ) );
				}
				rule.Add( condition );
			}

			if( view.HadSubjectCondition )
			{
				rule.Remove( view.OriginalSubjectCondition );
			}


			if( view.HasSubjectCondition )
			{
				IStringCollection													z = view.SubjectPhrases;
				MessageSubjectCondition												condition = new MessageSubjectCondition( Utility.ToArray<string>( z ) );
				rule.Add( condition );
			}

			if( view.HadMoveToFolderAction )
			{
			}

			if( view.HasMoveToFolderAction )
			{
			}

			if( view.HadGenerateEventAction )
			{
				rule.Remove( view.OriginalGenerateEventAction );
			}

			if( view.HasGenerateEventAction )
			{
				// The action takes the newly edited message descriptor, not the one found by
				// FindTopicRule.
				MessageActionGenerateEmailTopicEvents						action = new MessageActionGenerateEmailTopicEvents( tid.DataId, desc );
				rule.Add( action );
			}

			// The view starts with this option clear, so a rule that already holds a correlation
			// action keeps that one and is not given a second.
			bool																		hasCorrelation = false;
			// A correlation action added by an earlier confirmed edit is found here, so repeated
			// confirmations add at most one.
			foreach( IRuleAction existing in rule.Actions )
			{
				hasCorrelation														|= existing is MessageActionCreateCorrelationRules;
			}
			if( view.CreateRelatedRules && false == hasCorrelation )
			{
				IRuleAction															action = new MessageActionCreateCorrelationRules( te );
				rule.Add( action );
			}

			this.runFolders_														= view.RunFolders;

			// This is an assignment, not an OR, so any other flag bits on the rule are cleared and
			// only Dirty remains.
			rule_.Flags																= DataItemFlags.Dirty;

			// A rule is queued only when run folders were chosen, and the Contains check keeps it
			// from being queued twice. For example, two confirmed edits with folders set add it
			// once.
			if( null != runFolders_ && runFolders_.Empty == false && false == rulesToRun_.Contains(rule) )
			{
				rulesToRun_.Add( rule );
			}

			// now save this guy...............................
			TopicCollection														c = new TopicCollection( new ContentCollection() );
			// The single topic is wrapped in a collection for Save; this runs on every confirmed
			// rule edit, before the topic dialog itself is confirmed.
			c.Add( topic );
			ContentProvider.Save( c );
		}
		#endregion

		#region accessors for collaborators...............................

		/// <summary>
		/// Looks up the provider through the shell on first access and caches it, so later saves
		/// reuse the same instance.
		/// </summary>
		private IContentDataProvider ContentProvider
		{
			get
			{
				if( null == contentProvider_ )
				{
					contentProvider_ = shell_.ConfigurationManager.PluginContext.GetPlugin<IContentDataProvider>();
				}
				return contentProvider_;
			}
		}
		#endregion
	}
}
