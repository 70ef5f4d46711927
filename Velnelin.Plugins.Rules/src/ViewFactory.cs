using System;
using System.Collections.Generic;

using Velnelin.Core;
using Velnelin.Core.Rules;
using Velnelin.Application.ObjectModel;
using Velnelin.Plugins.Rules.RulePartControllers;
using Velnelin.Plugins.Rules.Shared;
using Velnelin.Plugins.Rules.Views;

namespace Velnelin.Plugins.Rules {

    /// <summary>
    /// Hands out the rule, channel and topic views of this assembly. The views that pick folders
    /// get this factory as their folder manager source. On initialisation it registers the word
    /// list editor for the rule parts that match against lists of words and the folder picker for
    /// those that move or copy a message to a folder.
    /// </summary>
    public sealed class ViewFactory : PluginBase, IViewFactory, IRuleViewFactory {

        public ViewFactory() :
            base(new Guid("8c1f4b6e-2d7a-4e93-b5c0-6a9e1d3f7b24"),"RuleViewFactory","Rule user interface view factory") {
        }

        protected override void Initialize() {
            base.Initialize();
            // The rule management view, which lets the user edit rule parts, always comes from
            // here, so this is where the word list editor is registered.
            IStatefulRulePartControllerRepository repository = Context.GetPlugin<IStatefulRulePartControllerRepository>();
            if(repository != null) {
                WordListController words = new WordListController();
                // The repository looks up a part's base classes, so the bases of the word
                // matching conditions cover them all.
                repository.AddController(typeof(MessageHeaderMatchConditionBase), words);
                repository.AddController(typeof(MessagePropertyMatchConditionBase), words);
                // The actions that file a message in a folder get the folder picker.
                FolderController folders = new FolderController();
                repository.AddController(typeof(MessageActionMoveToFolder), folders);
                repository.AddController(typeof(MessageActionCopyToFolder), folders);
            }
        }

        /// <summary>
        /// Keep this list in step with the branches in CreateView.
        /// </summary>
        public IEnumerable<Type> SupportedViewTypes {
            get {
                return new Type[] {
                    typeof(ISimpleRuleCreationView), typeof(IRuleManagementView), typeof(ISingleItemSelectionView),
                    typeof(IWordListView), typeof(ITopicView), typeof(IRuleEditView), typeof(ICategoryCreationView) };
            }
        }

        public IView CreateView(Type viewType) {
            Utility.EnsureConvertibleType<IView>(viewType,"viewType");

            if(viewType == typeof(ISimpleRuleCreationView)) {
                SimpleRuleCreationView view = new SimpleRuleCreationView();
                view.Factory = this;
                return view;
            }else if(viewType == typeof(IRuleEditView)) {
                SimpleRuleEditingView view = new SimpleRuleEditingView();
                view.Factory = this;
                return view;
            }else if(viewType == typeof(IRuleManagementView)) {
                return new RuleManagementView();
            }else if(viewType == typeof(ISingleItemSelectionView)) {
                return new SingleItemSelectionView();
            }else if(viewType == typeof(IWordListView)) {
                return new WordListView();
            }else if(viewType == typeof(ITopicView)) {
                return new TopicView();
            }else if(viewType == typeof(ICategoryCreationView)) {
                return new CategoryView();
            }else {
                string err = string.Format("Unsupported view type - {0}",viewType.FullName);
                throw new ArgumentException(err,"viewType");
            }
        }

        public IFolderManager FolderManager {
            get { return Velnelin.Core.FolderManager.Instance; }
        }
    }
}
