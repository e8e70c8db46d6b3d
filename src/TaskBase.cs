/*
 * Base task holding the target, reward and finished flag. Its description is a localisation
 * template, looked up by the task's full type name in the English column and filled in with the
 * target value.
 */
using System;

[Serializable]
public class TaskBase : Itask
{
	/// <summary>
	/// Parameterless constructor that a serializer can use to recreate tasks.
	/// </summary>
	public TaskBase(){}

	public TaskBase(float targetValue, int reward)
	{
		TargetValue = targetValue;
		Reward = reward;
	}

	public float TargetValue { get; set; }
	public int Reward { get; set; }
	public bool IsFinished { get; set; }

	protected string GetLocalisedTemplate(ServicesProviderCommon servicesProviderCommon)
	{
		var localisations = servicesProviderCommon.SettingsHolder.Settings[SettingsHolder.Localisations];
		// Throws if the localisations table has no row for this type name.
		return localisations[GetType().ToString()]["English"].ToString();
	}

	public override string GetDescription(ServicesProviderCommon servicesProviderCommon)
	{
		// Subclasses override this when the template needs a computed value instead of the raw
		// target.
		return string.Format(GetLocalisedTemplate(servicesProviderCommon), TargetValue);
	}
}
