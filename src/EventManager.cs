using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;


/// <summary>
/// Event managing system.
/// </summary>
public class EventManager : MonoBehaviour
{
    #region Private variables

    /// <summary>
    /// The events dictionary.
    /// </summary>
    private Dictionary<Event, UnityEvent> m_eventsDictionary;

    /// <summary>
    /// The sub-events mapping dictionary.
    /// </summary>
    private Dictionary<Event[], Event> m_subEventsMapping;

    /// <summary>
    /// The sub-events states.
    /// </summary>
    private Dictionary<Event[], bool[]> m_subEventsStates;

    #endregion


    #region Singleton

    /// <summary>
    /// The instance of the event manager.
    /// </summary>
    private static EventManager m_eventManager;

    /// <summary>
    /// Gets the instance of the event manager.
    /// </summary>
    /// <value>The instance of the event manager.</value>
    public static EventManager Instance
    {
        // The first access looks the manager up and initializes it, so the dictionaries and the
        // wave-end groups exist before any static call uses them; it returns null and logs an
        // error when none is active in the scene.
        get
        {
            if (!m_eventManager)
            {
                m_eventManager = FindObjectOfType(typeof(EventManager)) as EventManager;

                if (!m_eventManager)
                    Debug.LogError("There needs to be one active EventManager script on a GameObject in your scene.");

                else
                    m_eventManager.Initialize();
            }

            return m_eventManager;
        }
    }


    #endregion


    #region Private functions

    /// <summary>
    /// Manages the events Dictionaries.
    /// </summary>
    private void Initialize()
    {
        // Create the events dictionary
        if (m_eventsDictionary == null)
            m_eventsDictionary = new Dictionary<Event, UnityEvent>();

        // Create the sub-events mapping dictionary
        if (m_subEventsMapping == null)
            m_subEventsMapping = new Dictionary<Event[], Event>();

        // Create the sub-events states dictionary
        if (m_subEventsStates == null)
            m_subEventsStates = new Dictionary<Event[], bool[]>();

        // All sub-events must be ended to to raise the event
        RegisterSubEvents(new Event[] { Event.EndWaveA1Event }, Event.EndWaveAEvent);
        // Each group maps its sub-events to the event raised once all of them have fired; the
        // sub-event arrays are dictionary keys by reference, so a group is only found through the
        // exact array registered here.
        RegisterSubEvents(new Event[] { Event.EndWaveB3Event, Event.EndWaveB4Event }, Event.EndWaveBEvent);
        RegisterSubEvents(new Event[] { Event.EndWaveC3Event, Event.EndWaveC4Event }, Event.EndWaveCEvent);
        RegisterSubEvents(
            new Event[] {
                Event.EndWaveD1Event,
                Event.EndWaveD2Event,
                Event.EndWaveD3Event,
                Event.EndWaveD4Event
            },
            Event.EndWaveDEvent
        );
    }


    #endregion


    #region Public functions
    #region Sub-events management

    /// <summary>
    /// Registers the sub-events.
    /// </summary>
    /// <param name="subEvents">Sub-events.</param>
    /// <param name="ev">Event.</param>
    public static void RegisterSubEvents(Event[] subEvents, Event ev)
    {
        // Create a corresponding sub-events states array
        bool[] subEventsStates = new bool[subEvents.Length];

        // Add the concerned events to the Dictionaries
        Instance.m_subEventsMapping.Add(subEvents, ev);
        // Both dictionaries are keyed by the same array, so the mapping and the states stay
        // paired; registering the same array twice throws on the first Add.
        Instance.m_subEventsStates.Add(subEvents, subEventsStates);

        // Start listening all sub-events by passing the sub-events to a trigger function
        foreach (Event subEv in subEvents)
            StartListening(subEv, delegate
            {
                // The loop variable is captured per iteration here, so each listener reports its
                // own sub-event.
                TriggerSubEvent(subEv);
            });
    }

    /// <summary>
    /// Triggers the sub-event.
    /// </summary>
    /// <param name="ev">Event.</param>
    public static void TriggerSubEvent(Event ev)
    {
        // Get the keys (sub-events) and the values (sub-events states) in an enumerable form
        List<Event[]> keys = new List<Event[]>(Instance.m_subEventsMapping.Keys);
        // The keys and values lists are matched by index, which relies on both dictionaries having
        // received the same keys in the same order.
        List<bool[]> values = new List<bool[]>(Instance.m_subEventsStates.Values);

        // Iterate over all the key-value pairs
        for (int i = 0; i < keys.Count; i++)
        {
            // Look at all events in the key array
            for (int j = 0; j < keys[i].Length; j++)
            {
                // If the event gets found and it wasn't already triggered...
                if (keys[i][j] == ev && !values[i][j])
                {
                    // ...indicate this is triggered...
                    values[i][j] = true;

                    // ...and check if all of them are triggered
                    bool result = true;

                    // Check if all sub-events are activated
                    for (int k = 0; k < keys[i].Length; k++)
                        result = result && values[i][k];

                    // Then set the actual states in dictionary
                    Instance.m_subEventsStates.Remove(keys[i]);
                    // The states array is changed in place above, so removing and re-adding it
                    // stores the same array again.
                    Instance.m_subEventsStates.Add(keys[i], values[i]);

                    // ...so finally trigger event if all sub-events are triggered
                    if (result)
                        TriggerEvent(new List<Event>(Instance.m_subEventsMapping.Values)[i]);
                }
            }
        }
    }


    #endregion
    #region Events management

    /// <summary>
    /// Starts listening for events.
    /// </summary>
    /// <param name="ev">The watched event.</param>
    /// <param name="listener">The method to call when the event is triggered.</param>
    public static void StartListening(Event ev, UnityAction listener)
    {
        // A UnityEvent per event is created lazily, so triggering an event nobody listens to does
        // nothing.
        UnityEvent thisEvent = null;

        // If event is already in the dictionary...
        if (Instance.m_eventsDictionary.TryGetValue(ev, out thisEvent))
        {
            thisEvent.AddListener(listener);
            return;
        }

        // ...if not then add it to it with its new listener
        thisEvent = new UnityEvent();
        thisEvent.AddListener(listener);
        Instance.m_eventsDictionary.Add(ev, thisEvent);
    }

    /// <summary>
    /// Triggers the event.
    /// </summary>
    /// <param name="ev">Event to trigger.</param>
    public static void TriggerEvent(Event ev)
    {
        UnityEvent thisEvent = null;

        // Events with no listener are silently ignored.
        if (Instance.m_eventsDictionary.TryGetValue(ev, out thisEvent))
            thisEvent.Invoke();
    }


    #endregion
    #endregion
}
