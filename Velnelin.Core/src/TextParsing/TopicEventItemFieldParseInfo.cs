/*
 * Pairs the name of a topic event item field with a format string that says how text for that
 * field is parsed. The parameterless constructor leaves both values unset. The two-argument
 * constructor goes through the property setters, so the same null check covers every way of
 * setting them.
 */
using System;

namespace Velnelin.Core.TextParsing
{
  /// <summary>
  /// This class specifies how to parse and set an attribute of a topic event item.
  /// </summary>
  /// <remarks>
  /// The <see cref="FieldName"/> property names the attribute (field) of a topic event item.
  /// The <see cref="Format"/> property specifies how to parse the topic event item field.
  /// <para>
  /// The semantics (meaning) of the <c>Format</c> property changes depending on the type of attribute
  /// being parsed. 
  /// For example if attribute being parsed is RegExp, then the format describes a regular expression;
  /// if a value to parse into is of type DateTime, then the format describes the date format (just like
  /// DateTimeFormatInfo or string passed to
  /// <see cref="DateTime.ParseExact(string,string,System.IFormatProvider)"/>.
  /// </para>
  /// </remarks>
  public sealed class TopicEventItemFieldParseInfo : ITopicEventItemFieldParseInfo 
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    public TopicEventItemFieldParseInfo() {
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="fieldName">
    ///   String used to inialize the <see cref="FieldName"/> property.
    /// </param>
    /// <param name="format">
    ///   String used to inialize the <see cref="Format"/> property.
    /// </param>
    public TopicEventItemFieldParseInfo(string fieldName, string format) {
      // Assigning through the properties rather than the fields makes a null constructor argument
      // fail with the same check the setters use.
      FieldName = fieldName;
      Format = format;
    }

    #region ITopicEventItemFieldParseInfo Members

    /// <summary>
    /// The format that specifies how to parse the topic event item field.
    /// </summary>
    public string Format {
      get {
        return format_;
      }
      set {
        // The check is passed the name "format" rather than "value", so a failure names the
        // constructor parameter that a caller would recognise.
        Utility.EnsureNotNull(value, "format");
        format_ = value;
      }
    }

    /// <summary>
    /// The name of a field (attribute) whose value is to be parsed and set to TopicEventItem.
    /// </summary>
    public string FieldName {
      get {
        return fieldName_;
      }
      set {
        Utility.EnsureNotNull(value, "fieldName");
        fieldName_ = value;
      }
    }

    #endregion

    /// <summary>
    /// Both fields stay null after the parameterless constructor until the setters run, so the
    /// getters can return null until then.
    /// </summary>
    string format_;
    string fieldName_;
  }
}
