using System;
using System.Diagnostics;
using System.Drawing;
using System.Xml;
using System.Text;
using System.Collections.Generic;
using Data = System.Data;
using IDbCommand = System.Data.IDbCommand;
using System.Data.SqlServerCe;

using Velnelin.Core;
using Velnelin.Core.Topics;

#if FXCOP
using Velnelin.Categories.Presentation;
#endif

namespace Velnelin.Providers.Persistence.SQLCompact
{
	public sealed partial class SqlCompactPersistenceProvider : PluginBase, ITransactionalPersistenceProvider, IUpgradeablePersistenceProvider
	{

		#region PropertyCollection

		void SavePropertyCollectionImpl_Fast( IUser owner, string key, IPropertyCollection data, IPersistenceTransaction transaction )
		{
			// delete the persister collections...
			using( IDbCommand command = this.BuildProcedure( transaction, "UserDefinedPropertyCollectionDelete" ) )
			{
				this.AddParam( command, "argUserId", owner.DataId );
                this.AddParam(command, "argKey", key);
				command.ExecuteNonQuery();
			}



			// store the property collection as a single serialized row...
			using( IDbCommand command = this.BuildProcedure( transaction, "UserDefinedPropertyCollectionSave" ) )
			{

				this.AddParam( command, "argId", Guid.NewGuid() );
				this.AddParam( command, "argUserId", owner.DataId );
                this.AddParam(command, "argKey", key);

                byte[] buff = this.Serialize(data);
                this.AddParam(command, "argRawSize", buff.Length);
                this.AddParamNonTyped(command, "argRawData", buff);
                
				command.ExecuteNonQuery();
			}
		}
        #endregion
        #region Category

        #region SaveCategoriesImpl
        void SaveCategoriesImpl( IUser owner, ICategoryCollection categories, IPersistenceTransaction transaction )
		{
			foreach( ICategory category in categories )
                this.SaveCategoryImpl( owner, category as Category, transaction );
		}
		#endregion

		#region SaveCategoryImpl
		void SaveCategoryImpl( IUser owner, Category category, IPersistenceTransaction transaction )
		{
			if( !category.IsNew && !category.Dirty )
				return;

			if( category.IsNew )
				this.AddCategoryImpl( owner, category, transaction );
			else
				this.UpdateCategoryImpl( owner, category, transaction );

			this.OnDataItemSaved(category);
		}
		#endregion

		#region AddCategoryImpl
		void AddCategoryImpl( IUser owner, Category category, IPersistenceTransaction transaction )
		{
            byte[] buff = GetImageData(category.Image);
			using( IDbCommand command = this.BuildProcedure( transaction, "CategoryInsert" ) )
			{
				this.AddContentParams( command, category );
                this.AddParam(command, "argKeywords", category.Keywords);
                this.AddParam(command, "argUserId", owner.DataId);
                this.AddParam(command, "argImageSize", buff.Length);
                this.AddParamNonTyped(command, "argImageData", buff);
                this.AddParam(command, "argDateCreated", category.DateCreated);
                this.AddParam(command, "argFlags", (int)category.CategoryFlags);

				command.ExecuteNonQuery();
			}

			// topics...
			this.SaveTopicsImpl( owner, category.Topics, transaction );
		}
		#endregion

		#region UpdateCategoryImpl
		void UpdateCategoryImpl( IUser owner, Category category, IPersistenceTransaction transaction )
		{
			// find out what's dirty
			CategoryDirtyFlags dirtyFlags = category.DirtyFlags;

			// update the category
			if( ( dirtyFlags & CategoryDirtyFlags.Core ) != 0 )
			{
				using( IDbCommand command = this.BuildProcedure( transaction, "CategoryUpdateCore" ) )
				{
					this.AddContentParams( command, category );
                    this.AddParam(command, "argKeywords", category.Keywords);

					command.ExecuteNonQuery();
				}
			}

			// update category flags
			if( ( dirtyFlags & CategoryDirtyFlags.Flags ) != 0 )
			{
				using( IDbCommand command = this.BuildProcedure( transaction, "CategoryUpdateFlags" ) )
				{
					this.AddParam( command, "argId", category.DataId );
                    this.AddParam(command, "argFlags", (int)category.CategoryFlags);

					command.ExecuteNonQuery();
				}
			}

			// update image
			if( ( dirtyFlags & CategoryDirtyFlags.Image ) != 0 )
			{
				byte[] buff = GetImageData( category.Image );

				using( IDbCommand command = this.BuildProcedure( transaction, "CategoryUpdateImage" ) )
				{
					this.AddParam( command, "argId", category.DataId );
					this.AddParam( command, "argImageSize", buff.Length );
					this.AddParamNonTyped( command, "argImageData", buff );

					command.ExecuteNonQuery();
				}
			}

			// update topics
			if( ( dirtyFlags & CategoryDirtyFlags.Topics ) != 0 )
			{
				this.SaveTopicsImpl( owner, category.Topics, transaction );
			}
		}

		#endregion

		#endregion
		#region Topic

		#region SaveTopicsImpl
		void SaveTopicsImpl( IUser owner, ITopicCollection topics, IPersistenceTransaction transaction )
		{
			foreach( ITopic topic in topics )
                this.SaveTopicImpl( owner, topic as Topic, transaction );
		}
		#endregion

		#region SaveTopicImpl
		void SaveTopicImpl( IUser owner, Topic topic, IPersistenceTransaction transaction )
		{
            if (topic is IRichTopic)
				this.SaveRichTopicImpl( owner, topic as RichTopic, transaction );
            else
				this.SaveSimpleTopicImpl( owner, topic, transaction );
		}
		#endregion

		#region SaveSimpleTopicImpl

		void SaveSimpleTopicImpl( IUser owner, Topic topic, IPersistenceTransaction transaction )
		{
			if( !topic.IsNew && !topic.Dirty )
				return;

			if( topic.IsNew )
				this.AddTopicImpl( owner, topic, transaction );
			else
				this.UpdateTopicImpl( owner, topic, transaction );

			this.OnDataItemSaved(topic);
		}
		#endregion

		#region AddTopicImpl
		void AddTopicImpl( IUser owner, Topic topic, IPersistenceTransaction transaction )
		{
            byte[] buff = GetImageData(topic.Image);
			using( IDbCommand command = this.BuildProcedure( transaction, "TopicInsert" ) )
			{
				// Generic Content Parameters and Category ID parameters
				this.AddContentParams( command, topic );

                this.AddParam(command, "argIsRichTopic", Data.DbType.Byte, topic is RichTopic ? (byte)1 : (byte)0);
				this.AddParam( command, "argCategoryId", topic.Category.DataId );

				// Image input parameters
				this.AddParam( command, "argImageSize", buff.Length );
				this.AddParamNonTyped( command, "argImageData", buff );
				this.AddParam(command, "argDateCreated", topic.DateCreated);

				this.AddParam( command, "argFlags", (int)topic.TopicFlags );

				// write out the contact id
				Guid value = Guid.Empty;
				Data.IDataParameter parm = AddParam( command, "argContactId", value );
				if( topic.LinkedContactId != null )
				{
					parm.Value = topic.LinkedContactId;
				}
				else
				{
					parm.Value = DBNull.Value;
				}

				command.ExecuteNonQuery();
			}
		}
		#endregion

		#region UpdateTopicImpl
		void UpdateTopicImpl( IUser owner, Topic topic, IPersistenceTransaction transaction )
		{
			// find out what's dirty...
			TopicDirtyFlags dirtyFlags = topic.DirtyFlags;

			bool coreUpdated = false;

			// Core Values
			if(( dirtyFlags & TopicDirtyFlags.Core ) != 0 )
			{
				using( IDbCommand command = this.BuildProcedure( transaction, "TopicUpdateCore" ) )
				{
					this.AddContentParams( command, topic );
					this.AddParam( command, "argFlags", (int)topic.TopicFlags );

					// write out the contact id
					Guid value = Guid.Empty;
					Data.IDataParameter parm = AddParam( command, "argContactId", value );
					if( topic.LinkedContactId != null )
					{
						parm.Value = topic.LinkedContactId;
					}
					else
					{
						parm.Value = DBNull.Value;
					}

					command.ExecuteNonQuery();
				}

				coreUpdated = true;
			}

			// update topic flags
			if(( dirtyFlags & TopicDirtyFlags.Flags ) != 0 && !coreUpdated )
			{
				using( IDbCommand command = this.BuildProcedure( transaction, "TopicUpdateFlags" ) )
				{
					this.AddParam( command, "argId", topic.DataId );
					this.AddParam( command, "argFlags", (int)topic.TopicFlags );

					command.ExecuteNonQuery();
				}
			}

			// update image
			if(( dirtyFlags & TopicDirtyFlags.Image ) != 0  )
			{
				byte[] buff = GetImageData( topic.Image );

				using( IDbCommand command = this.BuildProcedure( transaction, "TopicUpdateImage" ) )
				{
					this.AddParam( command, "argId", topic.DataId );
					this.AddParam( command, "argImageSize", buff.Length );
					this.AddParamNonTyped( command, "argImageData", buff );

					command.ExecuteNonQuery();
				}
			}
		}

		#endregion

		#region SaveRichTopicImpl

		void SaveRichTopicImpl( IUser owner, RichTopic topic, IPersistenceTransaction transaction )
		{
			if( !topic.IsNew && !topic.Dirty )
				return;

			if( topic.IsNew )
				this.AddRichTopicImpl( owner, topic, transaction );
			else
				this.UpdateRichTopicImpl( owner, topic, transaction );

			this.OnDataItemSaved(topic);
		}
		#endregion

		#region AddRichTopicImpl
		void AddRichTopicImpl( IUser owner, RichTopic topic, IPersistenceTransaction transaction )
		{
			// write core
			this.AddTopicImpl( owner, topic, transaction );

			// write event descriptors
			this.SaveTopicEventDescriptorsImpl( owner, topic.EventDescriptors, transaction );

			// write events
			this.SaveTopicEventsImpl( owner, topic.Events, transaction );

			// write document events
			this.SaveTopicDocumentEventsImpl( topic.DocumentEvents, transaction );
		}
		#endregion

		#region UpdateRichTopicImpl
		void UpdateRichTopicImpl( IUser owner, RichTopic topic, IPersistenceTransaction transaction )
		{
			// write core
			this.UpdateTopicImpl( owner, topic, transaction );

			// find out what's dirty...
			RichTopicDirtyFlags dirtyFlags = topic.RichDirtyFlags;

			// write event descriptors
			if(( dirtyFlags & RichTopicDirtyFlags.EventDescriptors ) != 0 )
			{
				this.SaveTopicEventDescriptorsImpl( owner, topic.EventDescriptors, transaction );
			}

			// write events
			if(( dirtyFlags & RichTopicDirtyFlags.Events ) != 0 )
			{
				this.SaveTopicEventsImpl( owner, topic.Events, transaction );
			}

			// write document events
			if(( dirtyFlags & RichTopicDirtyFlags.DocumentEvents ) != 0 )
			{
				this.SaveTopicDocumentEventsImpl( topic.DocumentEvents, transaction );
			}
		}
		#endregion

		#region SaveTopicEventDescriptorsImpl
		void SaveTopicEventDescriptorsImpl( IUser owner, TopicEventDescriptorCollection eventDescriptors, IPersistenceTransaction transaction )
		{
			if( eventDescriptors.Empty )
				return;

			foreach( TopicEventDescriptor descriptor in eventDescriptors )
			{
				if( descriptor.IsNew )
				{
					this.SaveEventDescriptor( owner, descriptor, transaction );
				}
				else if( descriptor.Dirty )
				{
					this.UpdateEventDescriptorCore(owner, descriptor, transaction );
					this.SaveTopicEventItemDescriptorsImpl( owner, descriptor.ItemDescriptors, transaction );
				}
			}
		}
		#endregion

		#region SaveEventDescriptor
		void SaveEventDescriptor( IUser owner, TopicEventDescriptor descriptor, IPersistenceTransaction transaction )
		{
			using( IDbCommand command = this.BuildProcedure( transaction, "TopicEventDescriptorInsert" ) )
			{
				byte[] buff = GetImageData( descriptor.Image );

				this.AddParam( command, "argId", descriptor.DataId );
				this.AddParam( command, "argTopicId", descriptor.Topic.DataId );
				this.AddParam( command, "argName", descriptor.Name );
				this.AddParam( command, "argDesc", descriptor.Description );
				this.AddParam( command, "argType", (int)descriptor.Type );
				this.AddParam( command, "argImageSize", buff.Length );
				this.AddParamNonTyped( command, "argImageData", buff );
				
				command.ExecuteNonQuery();
			}


			// write the message descriptor stuff
			this.UpdateEventDescriptorCore( owner, descriptor, transaction );

			// write the event item descriptors
			this.SaveTopicEventItemDescriptorsImpl( owner, descriptor.ItemDescriptors, transaction );
		}
		#endregion

		#region UpdateEventDescriptorCore
		void UpdateEventDescriptorCore( IUser owner, TopicEventDescriptor descriptor, IPersistenceTransaction transaction )
		{
			TopicEventMessageDescriptor def = descriptor.MessageDescriptor;

			if( def == null )
			{
				using( IDbCommand command = this.BuildProcedure( transaction, "TopicEventDescriptorDisableMessageDescriptor" ) )
				{
					this.AddParam( command, "argId", Utility.IdToString(descriptor.DataId) );
					command.ExecuteNonQuery();
				}
			}
			else
			{
				using( IDbCommand command = this.BuildProcedure( transaction, "TopicEventDescriptorUpdateMessageDescriptor" ) )
				{
					byte[] buff = null;

					this.AddParam( command, "argId", Utility.IdToString(descriptor.DataId) );
					this.AddParam( command, "argMsgDescNameSource", (int)def.NameSource );
					this.AddParam( command, "argMsgDescFields", (int)def.Fields );
					this.AddParam( command, "argMsgDescLines", def.ExcerptLines );

					buff = SmartGetImageData( def.Image, TopicEventMessageDescriptor.DefaultUnreadImage );
					this.AddParam( command, "argMsgDescImgSizeUnread", buff.Length );
					this.AddParamNonTyped( command, "argMsgDescImgDataUnread", buff );

					buff = SmartGetImageData( def.ReadImage, TopicEventMessageDescriptor.DefaultReadImage );
					this.AddParam( command, "argMsgDescImgSizeRead", buff.Length );
					this.AddParamNonTyped( command, "argMsgDescImgDataRead", buff );

					buff = SmartGetImageData( def.SentImage, TopicEventMessageDescriptor.DefaultSentImage );
					this.AddParam( command, "argMsgDescImgSizeSent", buff.Length );
					this.AddParamNonTyped( command, "argMsgDescImgDataSent", buff );

					buff = SmartGetImageData( def.RepliedImage, TopicEventMessageDescriptor.DefaultRepliedImage );
					this.AddParam( command, "argMsgDescImgSizeReplied", buff.Length );
					this.AddParamNonTyped( command, "argMsgDescImgDataReplied", buff );

					buff = SmartGetImageData( def.ForwardedImage, TopicEventMessageDescriptor.DefaultForwardedImage );
					this.AddParam( command, "argMsgDescImgSizeFwd", buff.Length );
					this.AddParamNonTyped( command, "argMsgDescImgDataFwd", buff );

					command.ExecuteNonQuery();
				}
			}

		}
		#endregion

		#region SmartGetImageData
		static byte[] SmartGetImageData( Image image, Image defaultImage )
		{
			// if it's the same as the default image, return an empty array
			if( object.ReferenceEquals( image, defaultImage ) )
				return new byte[0]; // empty

			return GetImageData( image );
		}
		#endregion

		#region UpdateTopicEventDescriptor
		void UpdateTopicEventDescriptor( TopicEventDescriptor descriptor, IPersistenceTransaction transaction )
		{
			if( descriptor.Dirty )
			{
				Debug.Assert( false, "Topic event updates are not implemented yet" );
			}
		}
		#endregion

        #region SaveTopicEventItemDescriptorsImpl
        void SaveTopicEventItemDescriptorsImpl(IUser owner, TopicEventItemDescriptorCollection itemDescriptors, IPersistenceTransaction transaction)
		{
			if( itemDescriptors.Empty )
				return;

			foreach( TopicEventItemDescriptor descriptor in itemDescriptors )
			{
				if( descriptor.IsNew )
				{
					this.InsertTopicEventItemDescriptor( owner, descriptor, transaction );
				}
				else if( descriptor.Dirty )
				{
					this.UpdateTopicEventItemDescriptor( owner, descriptor, transaction );
				}
			}
		}
		#endregion

		#region InsertTopicEventItemDescriptor

		void InsertTopicEventItemDescriptor( IUser owner, TopicEventItemDescriptor descriptor, IPersistenceTransaction transaction )
		{
            byte[] buff = GetImageData(descriptor.Image);

			using( IDbCommand command = this.BuildProcedure( transaction, "TopicEventItemDescriptorInsert" ) )
			{
				this.AddParam( command, "argId", descriptor.DataId );
				this.AddParam( command, "argEventDescriptorId", descriptor.EventDescriptor.DataId );
				this.AddParam( command, "argName", descriptor.Name );
				this.AddParam( command, "argDesc", descriptor.Description );
				this.AddParam( command, "argImageSize", buff.Length );
				this.AddParamNonTyped( command, "argImageData", buff );
				
				command.ExecuteNonQuery();

				// save field descriptors
				this.SaveTopicEventItemDescriptorFieldsImpl( owner, descriptor, transaction );

				// save rules
				this.SaveTopicEventItemDescriptorRulesImpl( owner, descriptor, transaction );
			}
		}
		#endregion

		#region UpdateTopicEventItemDescriptor
		void UpdateTopicEventItemDescriptor( IUser owner, TopicEventItemDescriptor descriptor, IPersistenceTransaction transaction )
		{
			// delete existing rules
			using( IDbCommand command = this.BuildProcedure( transaction, "EventItemDescriptorRulesDelete" ) )
			{
				this.AddParam( command, "argId", descriptor.DataId );

				command.ExecuteNonQuery();
			}

			// delete rules
			using( IDbCommand command = this.BuildProcedure( transaction, "RuleDelete" ) )
			{
				Data.IDataParameter parm = AddParam( command, "argId", Utility.NewId() );
				foreach( IRule rule in descriptor.Rules )
				{
					parm.Value = Utility.IdToString( rule.DataId );
					command.ExecuteNonQuery();

					// existing rules are written back; new ones are inserted below
					Rule existingRule = (Rule)rule;
					if( !existingRule.IsNew )
						this.AddRuleImpl( owner, existingRule, transaction );
				}
            }


			this.SaveTopicEventItemDescriptorRulesImpl( owner, descriptor, transaction );
		}
		#endregion

		#region SaveTopicEventItemDescriptorFieldsImpl
		void SaveTopicEventItemDescriptorFieldsImpl( IUser owner, TopicEventItemDescriptor descriptor, IPersistenceTransaction transaction )
		{
			if( descriptor.FieldDescriptors.Empty )
				return;

			using( IDbCommand command = this.BuildProcedure( transaction, "TopicEventItemFieldDescriptorInsert" ) )
			{
				Data.IDataParameter argEventItemDescriptorId = this.AddParam( command, "argEventItemDescriptorId", Utility.NewId() );
				Data.IDataParameter argId = this.AddParam( command, "argId", Utility.NewId() );
				Data.IDataParameter argName = this.AddParam( command, "argName", string.Empty );
				Data.IDataParameter argDesc = this.AddParam( command, "argDesc", string.Empty );

				foreach( TopicEventItemFieldDescriptor fieldDescriptor in descriptor.FieldDescriptors )
				{
					if( fieldDescriptor.IsNew )
					{
						argEventItemDescriptorId.Value = Utility.IdToString( descriptor.DataId );
						argId.Value = Utility.IdToString( fieldDescriptor.DataId );
						argName.Value = fieldDescriptor.Name;
						argDesc.Value = fieldDescriptor.Description;
                        	
						command.ExecuteNonQuery();
					}
				}
			}
		}
		#endregion

        #region SaveTopicEventItemDescriptorRulesImpl
        void SaveTopicEventItemDescriptorRulesImpl(IUser owner, TopicEventItemDescriptor descriptor, IPersistenceTransaction transaction)
		{
			// if no rules, then we're done
			if( descriptor.Rules.Empty )
				return;

            this.SaveRulesImpl(owner, descriptor.Rules, transaction);

			using( IDbCommand command = this.BuildProcedure( transaction, "AssociateTopicEventItemDescriptorWithRule" ) )
			{
				Data.IDataParameter argId = this.AddParam( command, "argId", Utility.NewId() );
				Data.IDataParameter argRuleId = this.AddParam( command, "argRuleId", Utility.NewId() );
				Data.IDataParameter argEventItemDescriptorId = this.AddParam( command, "argEventItemDescriptorId", Utility.NewId() );

				foreach( Rule rule in descriptor.Rules )
				{
					argId.Value = Utility.NewIdString();
					argRuleId.Value = Utility.IdToString( rule.DataId );
					argEventItemDescriptorId.Value = Utility.IdToString( descriptor.DataId );

					command.ExecuteNonQuery();
				}
			}
		}
		#endregion

        void __DeleteAllCategoryStuffImpl( TopicStuff what )
        {
            // this is broken into chunks so as not to blow out the log
            List<string> tables = new List<string>();
            if ((what & TopicStuff.Data) != 0 ||
                (what & TopicStuff.MetaData) != 0 )
            {
                tables.Add("TopicEventItemFieldValues");
                tables.Add("TopicEventItems");
                tables.Add("TopicEvents");
                tables.Add("TopicDocumentEvents");
            }

            if ((what & TopicStuff.MetaData) != 0)
            {
                tables.Add("TopicEventItemRules");
                tables.Add("TopicEventItemFieldDescriptors");
                tables.Add("TopicEventItemDescriptors");
                tables.Add("TopicEventDescriptors");
                tables.Add("Topics");

                // these two _really_ shouldn't be here....
                tables.Add("Categories");
                tables.Add("Rules");
            }

            if( ( what & TopicStuff.Messages ) != 0 ||
                ( what & TopicStuff.Folders ) != 0)
            {
                tables.Add("MessageContents");
                tables.Add("MessageAttachments");
                tables.Add("MessageHeaders");
                tables.Add("MessageRecipients");
                tables.Add("Messages");
                tables.Add("FolderItems");
            }

            if ((what & TopicStuff.Folders) != 0)
            {
                tables.Add("UserDefinedPropertyCollections");
                tables.Add("FolderHierarchy");
                tables.Add("Folders");
                tables.Add("SearchData");
                tables.Add("Searches");
            }

            if( ( what & TopicStuff.Contacts ) != 0 )
            {
                tables.Add( "ContactLinks" );
                tables.Add( "ContactEmails" );
                tables.Add( "ContactIMs" );
                tables.Add( "ContactAddresses" );
                tables.Add( "ContactPhones" );
                tables.Add( "ContactPersonalInfo" );
                tables.Add( "Contacts" );
            }
            if( ( what & TopicStuff.SpamKnowledge ) != 0 )
            {
                tables.Add( "WordProbabilities" );
                tables.Add( "PhishingEntries" );
            }

            if( tables.Count == 0 )
                return;

            foreach( string table in tables )
            {
                string sqlText = string.Format( "DELETE [{0}]", table );
                using( IPersistenceTransaction transaction = this.BeginTransaction() )
                {
                    using( IDbCommand command = this.BuildDynamicSql( transaction, sqlText ) )
                    {
                        try
                        {
                            command.ExecuteNonQuery();
                            transaction.Commit();
                        }
                        catch( Exception ex )
                        {
                            BugTracker.Logger.ErrorFormat( "Exception caught: {0}", ex.ToString() );
                            transaction.Rollback();
                        }
                    }
                }
            }
        }
        #region SaveRulesImpl
        void SaveRulesImpl(IUser owner, IRuleCollection rules, IPersistenceTransaction transaction)
		{
			foreach( IRule rule in rules )
				this.SaveRuleImpl( owner, rule as Rule, transaction );
		}
		#endregion

		#region SaveRuleImpl
		void SaveRuleImpl( IUser owner, Rule rule, IPersistenceTransaction transaction )
		{
			if( !rule.IsNew && !rule.Dirty )
				return;

			if( rule.IsNew )
				this.AddRuleImpl(owner, rule, transaction);
			else
				this.UpdateRuleImpl(owner, rule, transaction);

			this.OnDataItemSaved(rule);
		}
		#endregion

		#region AddRuleImpl
		void AddRuleImpl( IUser owner, Rule rule, IPersistenceTransaction transaction )
		{
			this.AddRuleImplHelper(owner, rule, transaction, "RuleInsert");
		}
		#endregion

		#region UpdateRuleImpl
		void UpdateRuleImpl( IUser owner, Rule rule, IPersistenceTransaction transaction )
		{
			this.AddRuleImplHelper(owner, rule, transaction, "RuleUpdate");
		}
		#endregion

		#region AddRuleImplHelper
		void AddRuleImplHelper( IUser owner, Rule rule, IPersistenceTransaction transaction, string queryName )
		{
			StringBuilder sb = new StringBuilder();
            using (XmlTextWriter writer = XmlImportExportImpl.CreateWriter(sb, false))
            {
                XmlImportExportImpl.Export(rule, "rule", writer);
            }

			byte[] data = Encoding.UTF8.GetBytes( sb.ToString() );

			using( IDbCommand command = this.BuildProcedure( transaction, queryName ) )
			{
				this.AddParam( command, "argId", rule.DataId );
				this.AddParam( command, "argUserId", owner.DataId );
				this.AddParam( command, "argName", rule.Name );
                this.AddParam(command, "argUserDefined", Data.DbType.Byte, rule.IsUserDefined ? (byte)1 : (byte)0);
				this.AddParam( command, "argContentSize", data.Length );
				this.AddParamNonTyped( command, "argContentData", data );

				command.ExecuteNonQuery();
			}
		}
		#endregion
        #endregion
    }
}
