/*
 * Queues events and delivers them to every registered IEventHandler, always on a later frame than
 * the one they were added in. Each queued event records its frame; Update raises those from
 * earlier frames, in queue order, to all handlers and removes them. Events added while handlers
 * run go to a side list, which is merged after delivery. Awake registers every scene MonoBehaviour
 * implementing IEventHandler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameEventSystem : MonoBehaviour
{
    private List<IEventHandler> eventHandlers = new List<IEventHandler>();
    private List<EventByFrame> oldEvents = new List<EventByFrame>();
    private List<EventByFrame> newEvents = new List<EventByFrame>();
    /// <summary>
    /// True only while Update is delivering events; AddEvent checks it to pick a queue.
    /// </summary>
    private bool isRaising = false;
    private void Awake()
    {
        Init();
    }

    public void Init()
    {
        // Calling Init again rebuilds the handler list from the current scene objects.
        eventHandlers.Clear();

        IEnumerable<IEventHandler> inheritedEventHandlers = Helper.GetInheritInterfaces<IEventHandler>();

        foreach (var handler in inheritedEventHandlers)
        {
            Registrate(handler);
        }
    }

    public void Registrate(IEventHandler eventHandler)
    {
        // Ignores a handler that is already registered, so it is never called twice for one event.
        if (!eventHandlers.Contains(eventHandler))
            {
                eventHandlers.Add(eventHandler);
            }
    }

    public void AddEvent(IEvent newGameEvent)
    {
        // Adding to oldEvents while Raise enumerates it would throw, so events raised from
        // handlers wait in newEvents.
        if(isRaising)
        {
            newEvents.Add(new EventByFrame { GameEvent = newGameEvent, frame = Time.frameCount });
        }
        else
        {
            oldEvents.Add(new EventByFrame { GameEvent = newGameEvent, frame = Time.frameCount });
        }
    }

    void Update()
    {
        isRaising = true;

        List<EventByFrame> raisedEvents = new List<EventByFrame>();

        if(oldEvents.Any())
        {
            raisedEvents = Raise(oldEvents);
        }

        foreach(var raised in raisedEvents)
        {
            oldEvents.Remove(raised);
        }

        isRaising = false;

        foreach (var raised in newEvents)
        {
            oldEvents.Add(raised);
        }

        newEvents.Clear();
    }

    private List<EventByFrame> Raise(List<EventByFrame> gameEvenets)
    {
        List<EventByFrame> raisedEvents = new List<EventByFrame>();
        // Only events from earlier frames pass: one added on frame 10 is delivered in the first
        // Update running on frame 11 or later.
        foreach (var gameEvent in gameEvenets.Where(x => x.frame < Time.frameCount))
        {
            raisedEvents.Add(gameEvent);

            foreach (var handler in eventHandlers)
            {
                handler.EventHandler(gameEvent.GameEvent);
            }
        }

        return raisedEvents;
    }
}
