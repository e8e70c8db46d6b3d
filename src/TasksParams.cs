/// <summary>
/// Field names read from each entry of the "tasks" settings section.
/// </summary>
public class TasksParams
{
	public const string NameType = "key";
	public const string TargetValue = "targetValue";
	public const string RewardValue = "rewardValue";
}
