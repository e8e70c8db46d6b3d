// Scripts import Assets.Scripts and Assets.Scripts.Events, but nothing they use lives there.
namespace Assets.Scripts.Events
{
}
