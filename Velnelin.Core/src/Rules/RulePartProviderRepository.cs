/*
 * Indexes rule conditions, actions and exceptions by content type and direction. Initialize
 * collects every IRulePartProvider plugin. It files each part under the Type string of every
 * content type the part supports, and under each of Inbound and Outbound that the part supports.
 * The result is a two-level map: type string to a tuple of (content type, direction to
 * RulePartProvider). The query members only read that map, and GetRulePartProvider never returns
 * null.
 */
using System;
using System.Collections.Generic;


namespace Velnelin.Core.Rules
{
   /// <summary>
   /// This class provides and creates the rule parts for various content types and
   /// supported directions of a content processor.
   /// </summary>
   public sealed class RulePartProviderRepository 
      :  PluginBase
      ,  IRulePartProviderRepository
   {
      #region Constructors and Initialization

      public RulePartProviderRepository()
         : base(new Guid("{4f8cd8d4-0443-418e-b154-bc7f5e8d1c21}"),
                "RulePartProviderRepository",
                "Rule part provider repository"
          )
      {
         // Keyed by IContentType.Type. The tuple keeps the first IContentType seen for that key,
         // and that object is what ContentTypes returns.
         providers_ = new Dictionary<string, Tupple<IContentType, Dictionary<ContentDirection, RulePartProvider>>>();
      }

      protected override void Initialize()
      {
         base.Initialize();

         foreach (IRulePartProvider rpp in Context.GetPlugins<IRulePartProvider>())
         {
            AddRuleParts<IRuleCondition>(rpp.Conditions);
            AddRuleParts<IRuleAction>(rpp.Actions);
            // Exceptions go through the same routine as conditions. Each part lands in a list
            // chosen by its own Kind, not by the provider list it came from.
            AddRuleParts<IRuleCondition>(rpp.Exceptions);
         }
      }

      #endregion

      #region IRulePartProviderRepository implementation

      /// <summary>
      /// Gets a list of all supported content types
      /// </summary>
      public IContentType[] ContentTypes
      {
         get
         {
            List<IContentType> current = new List<IContentType>();
            foreach (Tupple<IContentType, Dictionary<ContentDirection, RulePartProvider>> entry in providers_.Values)
            {
               current.Add(entry.First);
            }
            // Returns one entry per distinct Type string.
            return current.ToArray();
         }
      }

      /// <summary>
      /// Gets a combination of all directions a content type supports
      /// </summary>
      public ContentDirection GetContentDirections(IContentType contentType)
      {
         // An unknown content type gives ContentDirection.Invalid. A known type gives the OR of
         // every direction that holds at least one part, such as Inbound | Outbound.
         ContentDirection result = ContentDirection.Invalid;
         Tupple<IContentType, Dictionary<ContentDirection, RulePartProvider>> temp = null;
         if (providers_.TryGetValue(contentType.Type, out temp))
         {
            foreach (ContentDirection cd in temp.Second.Keys)
            {
               result |= cd;
            }
         }

         return result;
      }

      /// <summary>
      /// Gets access to a content type's provider
      /// </summary>
      public IRulePartProvider GetRulePartProvider(IContentType contentType, ContentDirection contentDirection)
      {
         IRulePartProvider result = null;
         Tupple<IContentType, Dictionary<ContentDirection, RulePartProvider>> temp = null;
         if (providers_.TryGetValue(contentType.Type, out temp))
         {
            RulePartProvider rpp = null;
            if (temp.Second.TryGetValue(contentDirection, out rpp))
            {
               result = rpp;
            }
         }

         // A missing type or direction yields a new empty provider that is not stored, so adding
         // parts to it changes nothing in this repository.
         if (null == result)
         {
            result = new RulePartProvider();
         }
         return result;
      }

      #endregion

      #region Private Helper Functions

      private void AddRuleParts<DerivedInterface>(IEnumerable<DerivedInterface> ruleParts)
         where DerivedInterface : IRulePart
      {
         foreach (DerivedInterface temp in ruleParts)
         {
            AddRulePart(temp);
         }
      }

      private void AddRulePart(IRulePart rulePart)
      {
         foreach (IContentType contentType in rulePart.SupportedContentTypes)
         {
            // this is done as a workaround to the fact that Dictionaries do not have TryAdd/Get syntax
            // this results in two hash lookups in the worst case instead of one.
            string key = contentType.Type;
            Tupple<IContentType, Dictionary<ContentDirection, RulePartProvider>> firstLevel = null;
            if (false == providers_.TryGetValue(key, out firstLevel))
            {
               firstLevel = new Tupple<IContentType, Dictionary<ContentDirection, RulePartProvider>>
                  (contentType, new Dictionary<ContentDirection, RulePartProvider>());
               providers_.Add(key, firstLevel);
            }
            Dictionary<ContentDirection, RulePartProvider> directions = firstLevel.Second;

            // we found/have added the content type, now go thru the list of direction bit flags
            // to see which directions it is supported for
            ContentDirection[] all = new ContentDirection[] { ContentDirection.Inbound, ContentDirection.Outbound };

            foreach (ContentDirection direction in all)
            {
               if (ContentDirection.Invalid != (rulePart.SupportedDirections & direction))
               {
                  RulePartProvider providers = null;
                  if (false == directions.TryGetValue(direction, out providers))
                  {
                     providers = new RulePartProvider();
                     directions.Add(direction, providers);
                  }

                  switch (rulePart.Kind)
                  {
                     case RulePartKind.Condition:
                        providers.Conditions.Add(rulePart as IRuleCondition);
                        break;

                     case RulePartKind.Action:
                        providers.Actions.Add(rulePart as IRuleAction);
                        break;

                     case RulePartKind.Exception:
                        providers.Exceptions.Add(rulePart as IRuleCondition);
                        break;

                     // Any other Kind raises InvalidOperationException, which propagates out of
                     // Initialize.
                     default:
                        throw new InvalidOperationException();
                  }
               }
            }
         }
      }

      #endregion

      private Dictionary<string, Tupple<IContentType, Dictionary<ContentDirection, RulePartProvider>>> providers_;
   }
}
