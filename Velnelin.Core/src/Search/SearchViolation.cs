using System;

namespace Velnelin.Core.Search
{
   /// <summary>
   /// SearchViolation implementation
   /// </summary>
   public sealed class SearchViolation : ISearchViolation
   {
      /// <summary>
      /// Constructs a search violation with the default suggestion
      /// </summary>
      public SearchViolation(ISearchCondition condition, string violation)
         : this(condition, violation, null)
      {
      }

      /// <summary>
      /// Constructs a search violation
      /// </summary>
      /// <exception cref="System.ArgumentNullException">condition is null</exception>
      /// <exception cref="System.ArgumentNullException">violation is null</exception>
      public SearchViolation(ISearchCondition condition, string violation, string suggestedCorrectiveAction)
      {
         // Both the condition and the text are required; the suggestion may be null and then takes
         // the default.
         Utility.EnsureNotNull(condition, "condition");
         Utility.EnsureNotNull(violation, "violation");

         condition_ = condition;
         violation_ = violation;
         SuggestedCorrectiveAction = suggestedCorrectiveAction;
      }

      /// <summary>
      /// Condition that generated the violation
      /// </summary>
      public ISearchCondition Condition
      {
         get { return condition_; }
      }

      /// <summary>
      /// Violation condition description
      /// </summary>
      public string Violation
      {
         get { return violation_; }
      }

      /// <summary>
      /// Gets / Sets  a description describing how to correct the condition violation
      /// </summary>
      public string SuggestedCorrectiveAction
      {
         get { return suggestion_; }
         // Null is replaced by the default text, so this getter never returns null.
         set { suggestion_ = (null == value) ? Suggestion : value; }
      }

      /// <summary>
      /// Constructs a violation for cases when a range field needs both from and to
      /// criteria specified
      /// </summary>
      /// <param name="condition">The condition that is/will be in violation</param>
      /// <returns>a violation instance</returns>
      public static ISearchViolation BothRequired(ISearchCondition condition)
      {
         Utility.EnsureNotNull(condition, "condition");

         // The message uses condition.Name, for example "Both values of Date are required".
         return new SearchViolation
            (condition,
            string.Format("Both values of {0} are required", condition.Name),
            "Either fill in the criteria values, or set it to \"doesn't matter\"");
      }

      /// <summary>
      /// Constructs a violation for cases when a field needs a value to filter on
      /// </summary>
      /// <param name="condition">The condition that is/will be in violation</param>
      /// <returns>a violation instance</returns>
      public static ISearchViolation Required(ISearchCondition condition)
      {
         Utility.EnsureNotNull(condition, "condition");

         // For example "Subject is required", with advice to fill it in or set it to "doesn't
         // matter".
         return new SearchViolation
            (condition,
            string.Format("{0} is required", condition.Name),
            "Either fill in its value, or set it to \"doesn't matter\"");
      }

      //
      // internal members
      //
      private const string Suggestion = "Correct the value";
      private ISearchCondition condition_;
      private string violation_;
      private string suggestion_;
   }
}
