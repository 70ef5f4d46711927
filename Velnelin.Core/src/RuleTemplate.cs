/*
 * Holds a named rule pattern with a usage example and a prototype rule, and converts it to and
 * from a property tree. Serialize appends six children in a fixed order: id, name, description,
 * content-type, example and template. Deserialize reads them back by position, so both methods
 * must change together. The content-type entry is written but skipped on reading.
 */
using System;


namespace Velnelin.Core
{
  /// <summary>
  /// A rule template is a parameterized rule (pattern) that serves as 
  /// generate-by-example for an actual rule.
  /// </summary>
  public sealed class RuleTemplate: NamedPersistentContentBase, IRuleTemplate
  {
    #region Construction

    public RuleTemplate()
      : this(null)
    {
    }

    public RuleTemplate(string name)
      : this(name, null)
    {
    }

    public RuleTemplate(string name, string description)
      : this(name, description, null)
    {
    }

    /// <summary>
    /// The shorter constructors chain here and pass null for any argument left out. The kind and
    /// content type are always RuleTemplate.
    /// </summary>
    public RuleTemplate(string name, string description, string example)
      : base(DataItemKind.RuleTemplate, VelnelinContentTypes.RuleTemplate, name, description)
    {
      example_ = example;
    }

    #endregion

    public string Example
    {
      get { return example_; }
      set { example_ = value; }
    }

    public IRule Template
    {
      get { return template_; }
      set
      {
        Utility.EnsureNotNull(value, "template");

        // Null is rejected before anything else, and the field stores the result of
        // CreatePrototype rather than the passed rule.
        template_ = value.CreatePrototype();
      }
    }

    #region IPersistent Members

    public void Deserialize(IProperty state)
    {
      IProperty p = state.Values[0] as IProperty;
      IProperty q = state.Values[1] as IProperty;
      IProperty r = state.Values[2] as IProperty;
      IProperty s = state.Values[3] as IProperty;
      IProperty t = state.Values[4] as IProperty;
      IProperty u = state.Values[5] as IProperty;

      // The template entry wraps one nested "state" property that holds the rule's own serialized
      // form.
      IProperty v = u.Values[0] as IProperty;

      DataId = Utility.StringToId((string)p.Values[0]);
      Name = (string)q.Values[0];
      Description = (string)r.Values[0];
      Example = (string)t.Values[0];

      Rule rule = new Rule();

      rule.Deserialize(v);

      template_ = rule;
    }

    public void Serialize(IProperty state)
    {
      IProperty p = new Property("id", Utility.IdToString(this.DataId));

      IProperty q = new Property("name", this.Name);

      // A null description or example is written as an empty string, so after a round trip it
      // comes back empty, not null.
      IProperty r = new Property("description", (this.Description != null ? this.Description : string.Empty));

      Property s = new Property("content-type");

      s.Values.Add(new Property("type", ContentType.Type));
      s.Values.Add(new Property("name", ContentType.Name));
      s.Values.Add(new Property("description", ContentType.Description));

      IProperty t = new Property("example", (this.Example != null ? this.Example : string.Empty));

      IProperty u = new Property("template");

      IProperty v = new Property("state");

      // The template must have been set before serializing, because template_ starts as null.
      template_.Serialize(v);

      u.Values.Add(v);

      state.Values.Add(p);
      state.Values.Add(q);
      state.Values.Add(r);
      state.Values.Add(s);
      state.Values.Add(t);
      state.Values.Add(u);
    }

    #endregion

    private string example_;
    private IRule template_;
  }
}
