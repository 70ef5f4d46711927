/*
 * Defines a user rule: a named, shareable data item holding condition, action and exception lists,
 * each part checked against the rule's direction and supported content type as it is added.
 * Direction and SupportedContentType can each be set only once, and both must be set before any
 * part is added. Serialize writes the rule into a positional property tree, storing each part's
 * assembly-qualified type name beside its own state. Deserialize reads that tree back in the same
 * order and rebuilds each part by reflection. Copy is a Serialize/Deserialize round trip into a
 * fresh Rule, so a copy keeps the same DataId.
 */
using System;
using System.Collections.Generic;


namespace Velnelin.Core
{
	/// <summary>
	/// Represents a user-defined rule.
	/// </summary>
	public sealed class Rule : NamedItemBase, IRule
	{
		#region Constructors

		/// <summary>
		/// Constructs a <see cref="Rule"/>.
		/// </summary>
		public Rule() : this(null, null)
		{
		}

		/// <summary>
		/// Constructs a <see cref="Rule"/> with the specified name.
		/// </summary>
		/// <param name="name">The name to assign to the <see cref="Rule"/>.</param>
		public Rule(string name) : this(name, null)
		{
		}

		/// <summary>
		/// Constructs a <see cref="Rule"/> with the specified name and description.
		/// </summary>
		/// <param name="name">The name to assign to the <see cref="Rule"/>.</param>
		/// <param name="description">The description to assign to the <see cref="Rule"/>.</param>
		public Rule(string name, string description) : base(name, description)
		{
			// store/initialize data context
			dataId_ = Utility.NewId();
			// New rules carry only the New flag, so IsNew is true and Dirty and IsPartial are
			// false until Flags is replaced.
			dataFlags_ = DataItemFlags.New;

			// initialize properties
			conditions_ = new RuleConditionCollection();
			actions_ = new RuleActionCollection();
			exceptions_ = new RuleConditionCollection();
			// Invalid marks the direction as not yet chosen; the Direction setter and
			// EnsureValidRulePart both depend on this starting value.
			direction_ = ContentDirection.Invalid;
			// Rules built through any constructor start out user-defined and enabled; Deserialize
			// and callers can change both later.
			userDefined_ = true;
			enabled_ = true;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Gets a value that indicates whether the <see cref="Rule"/> is user-defined.
		/// </summary>
		public bool IsUserDefined
		{
			get { return userDefined_; }
			set { userDefined_ = value; }
		}

		/// <summary>
		/// Gets a value that indicates whether the <see cref="Rule"/> is enabled.
		/// </summary>
		public bool Enabled
		{
			get { return enabled_; }
			set { enabled_ = value; }
		}

		#endregion

		#region IPrototype Implementation

		/// <summary>
		/// Creates a prototype <see cref="Rule"/>;.
		/// </summary>
		/// <remarks>
		/// This has been implemented explicitly to allow hiding the strongly-typed member of <see cref="IRule"/> and promote
		/// co-variance between <see cref="IRule"/> and <see cref="IRuleTemplate"/>.
		/// </remarks>
		IPrototype IPrototype.CreatePrototype()
		{
			// Forwards to the strongly typed CreatePrototype, so both entry points build the same
			// object.
			return CreatePrototype();
		}

		/// <summary>
		/// Creates a prototype <see cref="Rule"/>;.
		/// </summary>
		public IRule CreatePrototype()
		{
			// the prototype baseline
			Rule prototype = new Rule();

			// create the prototype
			prototype.Direction = Direction;
			// Direction and SupportedContentType are copied before the parts are added because Add
			// rejects every part until both are set; exceptions, name, description and the enabled
			// flag are not carried into the prototype.
			prototype.SupportedContentType = SupportedContentType;
			prototype.IsUserDefined = IsUserDefined;

			// add conditions
			foreach (IRuleCondition condition in Conditions)
				prototype.Add(condition.CreatePrototype());

			// add actions
			foreach (IRuleAction action in Actions)
				prototype.Add(action.CreatePrototype());

			// Each condition and action in the prototype is the part's own prototype, not the
			// original instance.
			return prototype;
		}

		#endregion

		#region ICopyable Implementation

		/// <summary>
		/// Creates a copy of the <see cref="Rule"/>.
		/// </summary>
		public IRule Copy()
		{
            // serialize the baseline
            Rule copy = new Rule();

			// The copy is made by writing this rule into a throwaway property tree and reading it
			// back, so every part is rebuilt from its type name and state. If SupportedContentType
			// is unset, Serialize first assigns Message to this rule as well.
			Property property = new Property("hibernationState");
			Serialize(property);
            // This only works on a freshly constructed Rule, whose direction is still Invalid and
            // whose supported content type is still null, because both setters refuse a second
            // assignment.
            copy.Deserialize(property);
			
			return copy;
		}

		/// <summary>
		/// Creates a copy of the <see cref="Rule"/>.
		/// </summary>
		/// <remarks>
		/// This has been implemented explicitly to allow hiding the strongly-typed member of <see cref="IRule"/> and promote
		/// co-variance between <see cref="IRule"/> and <see cref="IRuleTemplate"/>.
		/// </remarks>
		ICopyable ICopyable.Copy()
		{
			// Forwards to the strongly typed Copy so both entry points return the same kind of
			// copy.
			return Copy();
		}

		#endregion

		#region IRule Implementation

		/// <summary>
		/// Gets or sets the direction of the rule
		/// </summary>
		public ContentDirection Direction
		{
			get { return direction_; }

            set
            {
                // Direction can be set only while it is still Invalid; any later assignment
                // throws, even one with the same value.
                if (direction_ != ContentDirection.Invalid)
                    throw new InvalidOperationException();

                direction_ = value;
            }
		}

		/// <summary>
		/// Gets or sets the content type to which the rule supports any nested <see cref="IRulePart"/>s.
		/// </summary>
		public IContentType SupportedContentType
		{
			get { return supportedContentType_; }

            set
            {
                // A null value is rejected; a non-null value can be assigned only once, and a
                // second assignment throws.
                Utility.EnsureNotNull(value, "supportedContentType");

                if (supportedContentType_ != null)
                    throw new InvalidOperationException();

                supportedContentType_ = value;
            }
		}

		/// <summary>
		/// Gets the associated content type.
		/// </summary>
		public IContentType ContentType
		{
			// This is fixed to the rule content type no matter which content type the rule
			// supports; Serialize stores it at position 5 and Deserialize does not read it back.
			get { return VelnelinContentTypes.Rule; }
		}

		/// <summary>
		/// Gets the associated content flags.
		/// </summary>
		public ContentFlags ContentFlags
		{
			get { return ContentFlags.Shareable; }
		}

		/// <summary>
		/// Gets the content that the <see cref="IContent"/> represents.
		/// </summary>
		public object Content
		{
			get { return this; }
		}

		/// <summary>
		/// Adds the specified <see cref="IRuleCondition"/> to the <see cref="IRule"/>.
		/// The <see cref="IRuleCondition"/> must support at least one of the directions of the <see cref="IRule"/>.
		/// At least one of the content types of the <see cref="IRuleCondition"/> must be the same as the <see cref="IContentType"/> set for the 
		/// <see cref="IRule"/>. 
		/// </summary>
		public void Add(IRuleCondition condition)
		{
			// The condition is added only if it passes the direction and content-type checks;
			// otherwise the exception propagates and the list is unchanged.
			EnsureValidRulePart(condition, "condition");
			conditions_.Add(condition);
		}

		/// <summary>
		/// Adds the specified <see cref="IRuleAction"/> to the <see cref="IRule"/>. 
		/// The <see cref="IRuleAction"/> must support at least one of the directions of the <see cref="IRule"/>.
		/// At least one of the content types of the <see cref="IRuleAction"/> must be the same as the <see cref="IContentType"/> set for the 
		/// <see cref="IRule"/>. 
		/// </summary>
		public void Add(IRuleAction action)
		{
			EnsureValidRulePart(action, "action");
			actions_.Add(action);
		}

		/// <summary>
		/// Adds the specified <see cref="IRuleCondition"/> to the <see cref="IRule"/> exceptions. 
		/// The <see cref="IRuleCondition"/> must support at least one of the directions of the <see cref="IRule"/>.
		/// At least one of the content types of the <see cref="IRuleCondition"/> must be the same as the <see cref="IContentType"/> set for the 
		/// <see cref="IRule"/>. 
		/// </summary>
		public void AddException(IRuleCondition exception)
		{
			EnsureValidRulePart(exception, "exception");
			exceptions_.Add(exception);
		}

		/// <summary>
		/// Removes the specified <see cref="IRuleCondition"/> from the <see cref="IRule"/>.
		/// </summary>
		public void Remove(IRuleCondition condition)
		{
			Utility.EnsureNotNull(condition, "condition");
			// Removal only checks for null and does not validate the part, so a part is removed
			// whether or not it is in the list.
			conditions_.Remove(condition);
		}

		/// <summary>
		/// Removes the specified <see cref="IRuleAction"/> from the <see cref="IRule"/>.
		/// </summary>
		public void Remove(IRuleAction action)
		{
			Utility.EnsureNotNull(action, "action");
			actions_.Remove(action);
		}

		/// <summary>
		/// Ensure a <see cref="IRulePart"/> being added to the rule is valid.
		/// </summary>
		private void EnsureValidRulePart(IRulePart rulePart, string rulePartParamName)
		{
			// Every added part goes through this check: the part must not be null, the rule must
			// be fully configured, and the part must match both the direction and the content
			// type.
			Utility.EnsureNotNull(rulePart, rulePartParamName);

			// A rule whose direction or supported content type is still unset accepts no parts, so
			// both must be assigned before the first Add or AddException.
			if (SupportedContentType == null || Direction == ContentDirection.Invalid)
				throw new InvalidOperationException();

			// The part's supported directions are combined with the rule's direction by a bitwise
			// AND; if nothing of the rule's direction remains, the part is rejected.
			if ((rulePart.SupportedDirections & Direction) == ContentDirection.Invalid)
				throw new InvalidOperationException();

			// Content types are matched only by their Type string; names and descriptions are
			// ignored. The first match accepts the part.
			foreach (IContentType contentType in rulePart.SupportedContentTypes)
			{
				if (contentType.Type == supportedContentType_.Type)
				{
					// success...
					return;
				}
			}

			// Reached when no content type of the part has the rule's Type string, including when
			// the part lists no content types at all.
			throw new InvalidOperationException();
		}

		/// <summary>
		/// Creates an instance of the named type, which must implement <typeparamref name="T"/>.
		/// </summary>
		private static T CreateSerializedInstance<T>(string typeName)
		{
			// The name is the assembly-qualified name written by Serialize. Type.GetType returns
			// null when that name cannot be resolved, and a resolved type that does not implement
			// T is rejected as well.
			Type type = Type.GetType(typeName);
			if (type == null || !typeof(T).IsAssignableFrom(type))
				throw new InvalidOperationException();

			// Activator.CreateInstance needs a public parameterless constructor on the stored
			// type; the new instance is then filled by its own Deserialize.
			return (T)Activator.CreateInstance(type);
		}

		/// <summary>
		/// Gets the <see cref="IRuleConditionCollection"/> associated with the <see cref="IRule"/>.
		/// </summary>
		public IRuleConditionCollection Conditions
		{
			get { return conditions_; }
		}

		/// <summary>
		/// Gets the <see cref="IRuleActionCollection"/> associated with the <see cref="IRule"/>.
		/// </summary>
		public IRuleActionCollection Actions
		{
			get { return actions_; }
		}

		/// <summary>
		/// Gets the exception <see cref="IRuleConditionCollection"/> associated with the <see cref="IRule"/>.
		/// </summary>
		public IRuleConditionCollection Exceptions
		{
			get { return exceptions_; }
		}

		#endregion

		#region IDataItem Implementation

		/// <summary>
		/// Gets the kind of this data item.
		/// </summary>
		public DataItemKind DataKind
		{
			get { return DataItemKind.Rule; }
		}

		/// <summary>
		/// Gets and sets the DataId associated with this data item.
		/// </summary>
		public Guid DataId
		{
			get { return dataId_; }
			set { dataId_ = value; }
		}

		/// <summary>
		/// Gets the flags associated with this data item.
		/// </summary>
		public DataItemFlags Flags
		{
			get { return dataFlags_; }
			set { dataFlags_ = value; }
		}

		/// <summary>
		/// Gets whether this data item is new or not.
		/// </summary>
		public bool IsNew
		{
			// Each of these properties tests one bit of dataFlags_, so several can be true at the
			// same time.
			get { return ((dataFlags_ & DataItemFlags.New) != DataItemFlags.None); }
		}

		/// <summary>
		/// Gets whether this data item is dirty or not.
		/// </summary>
		public bool Dirty
		{
			get { return ((dataFlags_ & DataItemFlags.Dirty) != DataItemFlags.None); }
		}

		/// <summary>
		/// Gets whether this data item is partial or not. 
		/// </summary>
		/// <remarks>
		/// <see cref="IsPartial"/> is <c>true</c> if the data item does not contain all client persistable data
		/// necessary to construct a fully functional data item.  Classes outside of the core module
		/// that interact with the APIs should never work with partial data items.  They are an artiacte of the core
		/// implementation and any other use will fail.
		/// </remarks>
		public bool IsPartial
		{
			get { return ((dataFlags_ & DataItemFlags.Partial) != DataItemFlags.None); }
		}

		#endregion

		#region Private Data Members

		/// <summary>
		/// DataId comes from Utility.NewId at construction and is overwritten by Deserialize with
		/// the stored id.
		/// </summary>
		private System.Guid									dataId_;
		private DataItemFlags							dataFlags_;
		/// <summary>
		/// This field and supportedContentType_ are each written once through their setters;
		/// afterwards the setters throw.
		/// </summary>
		private ContentDirection					direction_;
		private IContentType							supportedContentType_;
		private RuleConditionCollection	conditions_;
		private RuleActionCollection		actions_;
		private RuleConditionCollection	exceptions_;
		private bool											userDefined_;
		private bool											enabled_;

		#endregion

		#region ISupportXmlImportExport Implementation

		/// <summary>
		/// Deserializes the data of the item from the supplied <see cref="IProperty"/>.
		/// </summary>
		/// <param name="state">The state to deserialize from.</param>
		public void Deserialize(IProperty state)
		{
			// Positions match the order Serialize appends its entries. Position 5 holds the fixed
			// rule content type and is skipped, because ContentType is constant.
			IProperty idProperty = state.Values[0] as IProperty;
			IProperty nameProperty = state.Values[1] as IProperty;
			IProperty descProperty = state.Values[2] as IProperty;
			IProperty userDefinedProperty = state.Values[3] as IProperty;
			IProperty enabledProperty = state.Values[4] as IProperty;
			IProperty directionProperty = state.Values[6] as IProperty;
			IProperty supportedContentTypeProperty = state.Values[7] as IProperty;
			IProperty conditionsProperty = state.Values[8] as IProperty;
			IProperty actionsProperty = state.Values[9] as IProperty;
			IProperty exceptionsProperty = state.Values[10] as IProperty;

            // Restoring the stored id gives the rebuilt rule the same identity as the rule that
            // was serialized.
            DataId = Utility.StringToId((string)idProperty.Values[0]);
            Name = (string)nameProperty.Values[0];
            Description = (string)descProperty.Values[0];
            // Only the exact bool.TrueString text reads as true; any other stored text reads as
            // false.
            IsUserDefined = (string)userDefinedProperty.Values[0] == bool.TrueString;
            Enabled = (string)enabledProperty.Values[0] == bool.TrueString;
            // Enum.Parse reads the name form written with the "g" format. Because the setter is
            // one-shot, Deserialize must run on a rule whose direction is still Invalid.
            Direction = (ContentDirection)Enum.Parse(typeof(ContentDirection), (string)directionProperty.Values[0]);
			IProperty supportedTypeTypeProperty = ((IProperty)supportedContentTypeProperty.Values[0]);
			IProperty supportedTypeNameProperty = ((IProperty)supportedContentTypeProperty.Values[1]);
			IProperty supportedTypeDescProperty = ((IProperty) supportedContentTypeProperty.Values[2]);
			// The supported content type is rebuilt as a new ContentType from its type, name and
			// description strings. It must be set here, before the part loops, because Add
			// validates against it.
			SupportedContentType = new ContentType((string) supportedTypeTypeProperty.Values[0],
			                                       (string) supportedTypeNameProperty.Values[0],
			                                       (string) supportedTypeDescProperty.Values[0]);

			// Clearing replaces any existing parts; the Remove methods are not needed for this.
			conditions_.Clear();
            actions_.Clear();
            exceptions_.Clear();

            // get the condition count, then walk the serialized items and instantiate and deserialize them
            int count = int.Parse((string)((IProperty)conditionsProperty.Values[0]).Values[0]);

            // Values[0] of each list holds the count, so entry n sits at Values[n + 1]. For a
            // count of 2, the entries are read from positions 1 and 2.
            for (int index = 0; index < count; index++)
            {
                IProperty conditionEntry = conditionsProperty.Values[index + 1] as IProperty;
                string type = (string)(conditionEntry.Values[0] as IProperty).Values[0];
                IProperty state_ = conditionEntry.Values[1] as IProperty;

                // Restored parts go through Add, so a stored part that no longer fits the rule's
                // direction or content type makes Deserialize throw partway through.
                IRuleCondition condition = CreateSerializedInstance<IRuleCondition>(type);
                condition.Deserialize(state_);
                Add(condition);
            }

			// get the exception count, then walk the serialized items and instantiate and deserialize
			// them
			count = int.Parse((string)((IProperty)exceptionsProperty.Values[0]).Values[0]);

			// Exceptions are read before actions even though they are stored after them. Order
			// does not matter here because each list is read from its own subtree.
			for (int index = 0; index < count; index++)
            {
                IProperty exceptionEntry = exceptionsProperty.Values[index + 1] as IProperty;
                string type = (string)(exceptionEntry.Values[0] as IProperty).Values[0];
                IProperty state_ = exceptionEntry.Values[1] as IProperty;

                IRuleCondition exception = CreateSerializedInstance<IRuleCondition>(type);
                exception.Deserialize(state_);
                AddException(exception);
            }

			// get the action count, then walk the serialized actions and instantiate and deserialize them
			count = int.Parse((string)((IProperty)actionsProperty.Values[0]).Values[0]);

			// Actions are rebuilt the same way: the type name sits at entry position 0 and the
			// part's state at position 1.
			for (int index = 0; index < count; index++)
            {
                IProperty actionEntry = actionsProperty.Values[index + 1] as IProperty;
                string type = (string)(actionEntry.Values[0] as IProperty).Values[0];
                IProperty state_ = actionEntry.Values[1] as IProperty;

                IRuleAction action = CreateSerializedInstance<IRuleAction>(type);
                action.Deserialize(state_);
                Add(action);
            }
		}

		/// <summary>
		/// Serialize the data of the item into the supplied <see cref="IProperty"/>.
		/// </summary>
		/// <param name="state">The state to serialize into.</param>
		public void Serialize(IProperty state)
		{
			// The trailing numbers give each entry's position in state.Values, which Deserialize
			// reads by index. The entries are appended to state, so state should be an empty
			// property.
			IProperty rootIdProperty = new Property("id", Utility.IdToString(dataId_)); // 0
			IProperty rootNameProperty = new Property("name", Name); // 1
			// A null description is stored as an empty string, so after a round trip Description
			// reads as empty rather than null.
			IProperty rootDescriptionProperty = new Property("description", (Description != null ? Description : string.Empty)); // 2
			IProperty rootUserDefinedProperty = new Property("user-defined", userDefined_ ? bool.TrueString : bool.FalseString); // 3
			IProperty rootEnabledProperty = new Property("enabled", enabled_ ? bool.TrueString : bool.FalseString); // 4

			Property rootContentTypeProperty = new Property("content-type"); // 5
			rootContentTypeProperty.Values.Add(new Property("type", ContentType.Type));
			rootContentTypeProperty.Values.Add(new Property("name", ContentType.Name));
			rootContentTypeProperty.Values.Add(new Property("description", ContentType.Description));

			// The "g" format writes the enum member name, or comma-separated names for a combined
			// value, which Enum.Parse in Deserialize accepts.
			Property rootDirectionProperty = new Property("direction", direction_.ToString("g")); // 6

			Property rootSupportedContentTypeProperty = new Property("supported-content-type"); // 7
			// If no supported content type was set, Serialize assigns Message to this rule itself,
			// so a serialized rule always restores with a supported content type.
			if (SupportedContentType == null)
				SupportedContentType = VelnelinContentTypes.Message;
			rootSupportedContentTypeProperty.Values.Add(new Property("type", SupportedContentType.Type));
			rootSupportedContentTypeProperty.Values.Add(new Property("name", SupportedContentType.Name));
			rootSupportedContentTypeProperty.Values.Add(new Property("description", SupportedContentType.Description));

			IProperty rootConditionsProperty = new Property("conditions"); // 8
			// The count is written as an invariant-culture string and read back with int.Parse in
			// Deserialize.
			IProperty countProperty = new Property("count", conditions_.Count.ToString(System.Globalization.CultureInfo.InvariantCulture));
			rootConditionsProperty.Values.Add(countProperty);
            int index;
            for (index = 0; index < conditions_.Count; index++)
			{
				IProperty conditionContainerProperty = new Property("condition");
				// The assembly-qualified name lets CreateSerializedInstance find part types that
				// live in other assemblies.
				conditionContainerProperty.Values.Add(new Property("type", conditions_[index].GetType().AssemblyQualifiedName));

				IProperty conditionProperty = new Property("state");
                // Each part writes its own state into a child "state" property; the rule does not
                // interpret that state.
                conditions_[index].Serialize(conditionProperty);

				conditionContainerProperty.Values.Add(conditionProperty);
				rootConditionsProperty.Values.Add(conditionContainerProperty);
			}

			IProperty rootActionsProperty = new Property("actions"); // 9
			countProperty = new Property("count", actions_.Count.ToString(System.Globalization.CultureInfo.InvariantCulture));
			rootActionsProperty.Values.Add(countProperty);
            for (index = 0; index < actions_.Count; index++)
			{
				IProperty actionContainerProperty = new Property("action");
				actionContainerProperty.Values.Add(new Property("type", actions_[index].GetType().AssemblyQualifiedName));

				IProperty actionProperty = new Property("state");
                actions_[index].Serialize(actionProperty);

				actionContainerProperty.Values.Add(actionProperty);
				rootActionsProperty.Values.Add(actionContainerProperty);
			}

			IProperty rootExceptionsProperty = new Property("exceptions"); // 10
			countProperty = new Property("count", exceptions_.Count.ToString(System.Globalization.CultureInfo.InvariantCulture));
			rootExceptionsProperty.Values.Add(countProperty);
            for (index = 0; index < exceptions_.Count; index++)
			{
				IProperty exceptionContainerProperty = new Property("exception");
				exceptionContainerProperty.Values.Add(new Property("type", exceptions_[index].GetType().AssemblyQualifiedName));

				IProperty exceptionProperty = new Property("state");
                exceptions_[index].Serialize(exceptionProperty);

				exceptionContainerProperty.Values.Add(exceptionProperty);
				rootExceptionsProperty.Values.Add(exceptionContainerProperty);
			}

			// The entries are added only after all of them are built, in this fixed order, which
			// gives the positions 0 to 10 that Deserialize expects.
			state.Values.Add(rootIdProperty);
			state.Values.Add(rootNameProperty);
			state.Values.Add(rootDescriptionProperty);
			state.Values.Add(rootUserDefinedProperty);
			state.Values.Add(rootEnabledProperty);
			state.Values.Add(rootContentTypeProperty);
			state.Values.Add(rootDirectionProperty);
			state.Values.Add(rootSupportedContentTypeProperty);
			state.Values.Add(rootConditionsProperty);
			state.Values.Add(rootActionsProperty);
			state.Values.Add(rootExceptionsProperty);
		}

		#endregion

        #region Public Methods

        /// <summary>
        /// Returns the description.
        /// </summary>
        public override string ToString()
        {
            // ToString returns the description, not the name, and never returns null.
            if (Description == null)
                return string.Empty;

            return Description;
        }

        #endregion
	}
}
