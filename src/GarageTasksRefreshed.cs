/// <summary>
/// An IEvent without fields that handlers match by its type.
/// </summary>
public class GarageTasksRefreshed : IEvent { }
