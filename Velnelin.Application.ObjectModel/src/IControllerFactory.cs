/*
 * Contract for a factory that reports the controller types it supports and creates one by type.
 */
using System;
using System.Collections.Generic;

namespace Velnelin.Application.ObjectModel
{
    public interface IControllerFactory
    {
        IEnumerable<Type> SupportedControllerTypes { get; }
        IController CreateController(Type controllerType);
    }
}
