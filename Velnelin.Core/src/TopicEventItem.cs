/*
 * A persistent, named topic event item carrying a descriptor, field values, a source message id, a
 * group key and a date. Changing the name, description, source id, group key or date marks it
 * dirty and adds the Core dirty flag, and any non-None dirty flags also set the Dirty data item
 * flag.
 */
using System;

using System.Xml.Serialization;

namespace Velnelin.Core
{
  public class TopicEventItem : NamedPersistentContentBase, ITopicEventItem
  {
    public TopicEventItem() : 
      base(DataItemKind.TopicEventItem, VelnelinContentTypes.TopicEventItem, null,null)
      {
          // The date starts at the local construction time and is assigned to the field directly,
          // so it does not raise OnCoreChanged.
          date_ = DateTime.Now;
      }

    public TopicEventItem(ITopicEventItemDescriptor descriptor) : this()
    {      
      Descriptor = descriptor;
      // The field collection is built only by the descriptor constructors; after the parameterless
      // one FieldValues stays null.
      values_ = new TopicEventItemFieldCollection(descriptor_);
    }

    public TopicEventItem(ITopicEventItemDescriptor descriptor, string name) : this(descriptor)
    {
      Name = name;
    }

    public TopicEventItem(ITopicEventItemDescriptor descriptor, string name,string description) : this(descriptor,name)
    {
      Description = description;
    }
    
    private void OnCoreChanged()
    {
      Dirty = true;
      DirtyFlags |= TopicEventItemDirtyFlags.Core;
    }

    protected override void OnNameDescriptionChanged()
    {
      OnCoreChanged();
    }   
 
    public TopicEventItemDirtyFlags DirtyFlags
    {
      get  { return dirtyFlags_;      }
      // Setting None leaves the Dirty data item flag as it is; only non-None values touch Flags.
      set 
      {
        dirtyFlags_  = value;
        if (dirtyFlags_ != TopicEventItemDirtyFlags.None)
          Flags |= DataItemFlags.Dirty;
      }
    }
    

    public Guid SourceMessageId
    {
      get { return sourceMessageId_; }
      set
      {
        sourceMessageId_ = value;
        OnCoreChanged();
      }
    }

    public string GroupKey
    {
      get { return groupKey_; }
      set
      {
        groupKey_ = value;
        OnCoreChanged();
      }
    }

    // descriptor
    public ITopicEventItemDescriptor Descriptor
    {
      get { return descriptor_; }
      internal set { descriptor_ = value; }
    }

    //fields
    public ITopicEventItemFieldCollection FieldValues
    {
      get { return values_; }
    }

    // date 

    public DateTime Date
    {
      get
      {
         return date_;         
      }

      set
      {
        date_ = value;
        OnCoreChanged();
      }
    }
 
    private Guid sourceMessageId_;
    private string groupKey_;
    private ITopicEventItemDescriptor descriptor_ = null;
    private TopicEventItemFieldCollection values_;
    private DateTime date_;
    private TopicEventItemDirtyFlags dirtyFlags_;
  }
}
