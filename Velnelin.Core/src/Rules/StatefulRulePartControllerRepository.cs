/*
 * A plugin that maps rule part types to stateful controllers, one per exact type, and resolves a
 * type to the controller of its nearest registered ancestor.
 */
using System;
using System.Collections.Generic;

namespace Velnelin.Core.Rules
{

public sealed class StatefulRulePartControllerRepository : PluginBase, IStatefulRulePartControllerRepository
{
	public StatefulRulePartControllerRepository()
		: base(new Guid("{807565bc-5ece-47dc-a292-1bd5b71db487}"), "RulePartControllerRepository", "Rule part controller repository")
	{
		controllers_ = new Dictionary<Type, IStatefulRulePartController>();
	}

	public void AddController(Type rulePartType, IStatefulRulePartController controller)
	{
		Utility.EnsureNotNull(rulePartType, "rulePartType");
		Utility.EnsureNotNull(controller, "controller");
		
		IStatefulRulePartController temp = null;
		// A second registration for the same exact type throws InvalidOperationException naming
		// the existing controller's type; registering for both a base and a derived type is
		// allowed.
		if (controllers_.TryGetValue(rulePartType, out temp))
		{
			string message = string.Format(
				"{0} already registered for rule part of type {1}", 
				temp.GetType().AssemblyQualifiedName, 
				rulePartType.AssemblyQualifiedName);
				
			throw new InvalidOperationException(message);
		}
		
		controllers_.Add(rulePartType, controller);
	}

	public IStatefulRulePartController GetController(Type rulePartType)
	{
		Utility.EnsureNotNull(rulePartType, "rulePartType");
		
		IStatefulRulePartController controller  = GetControllerImpl(rulePartType);
		if (controller == null)
		{
			string message = string.Format(
				"WARNING: There is no controller registered for rule part of type {0}",
				rulePartType.AssemblyQualifiedName);
			
			// When neither the type nor any base class has a controller, the result is null rather
			// than an exception.
			return null;
		}
		
		return controller;
	}
	
	private IStatefulRulePartController GetControllerImpl(Type type)
	{
		// Walks up BaseType one level per call: for C : B : A with only A registered, C and B miss
		// and A is returned. The walk stops at object, which is never looked up.
		if (type == typeof(object))
			return null;
		
		IStatefulRulePartController controller = null;
		if (!controllers_.TryGetValue(type, out controller))
			return GetControllerImpl(type.BaseType);
			
		return controller;
	}

	#region Private Members
	
	private Dictionary<Type, IStatefulRulePartController>	controllers_;

	#endregion
}

} // Velnelin.Core.Rules
