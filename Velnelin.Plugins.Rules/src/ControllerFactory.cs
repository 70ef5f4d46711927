/*
 * Plugin factory that lists four controller interfaces and maps each requested type to a newly
 * built controller, throwing ArgumentException for any type outside that list.
 */
using System;
using System.Collections.Generic;

using Velnelin.Core;
using Velnelin.Application.ObjectModel;
using Velnelin.Plugins.Rules.Controllers;

namespace Velnelin.Plugins.Rules {

    /// <summary>
    /// Hands out the channel and topic controllers of this assembly.
    /// </summary>
    public sealed class ControllerFactory : PluginBase, IControllerFactory {

        public ControllerFactory() :
            base(new Guid("3e9d7a15-6c4b-4f08-a2e1-5b8c0d9f4a67"),"RuleControllerFactory","Rule user interface controller factory") {
        }

        /// <summary>
        /// Keep this list in step with the branches in CreateController.
        /// </summary>
        public IEnumerable<Type> SupportedControllerTypes {
            get {
                // A new array on every read, so a caller that changes it cannot alter what later
                // reads return.
                return new Type[] {
                    typeof(ICategoryCreationController), typeof(ICategoryEditingController),
                    typeof(ICategorySelectionController), typeof(ITopicEditingController) };
            }
        }

        public IController CreateController(Type controllerType) {
            Utility.EnsureNotNull(controllerType,"controllerType");

            // Creation and editing share one class: both interfaces yield a
            // CategoryEditingController, so a change to that class affects both dialogs.
            if(controllerType == typeof(ICategoryCreationController) || controllerType == typeof(ICategoryEditingController)) {
                return new CategoryEditingController();
            }else if(controllerType == typeof(ICategorySelectionController)) {
                return new CategorySelectionController();
            }else if(controllerType == typeof(ITopicEditingController)) {
                return new TopicEditingController();
            }else {
                // Types are compared exactly; a type in none of the branches, including one
                // derived from a listed interface, ends here.
                string err = string.Format("Unsupported controller type - {0}",controllerType.FullName);
                throw new ArgumentException(err,"controllerType");
            }
        }
    }
}
