/*
 * Base contract for tasks: hooks for the common update, the race update and game events all
 * default to doing nothing, and every task must produce a description.
 */
using System;

public abstract class Itask
{
	public virtual void UpdateCommon(ServicesProviderCommon servicesProviderCommon)	{}	
	public virtual void UpdateRace(ServicesProviderRace servicesProviderRace)	{}	
	public virtual void EventHandler(IEvent iEvent, ServicesProviderCommon servicesProviderCommon)	{}	
	public abstract string GetDescription(ServicesProviderCommon servicesProviderCommon);
}
