/*
 * Keys for EventManager's listener dictionary: the EndWave values feed sub-event groups, and
 * PlayerIsCowardEvent makes GameManager end the game as lost.
 */
using UnityEngine;

/// <summary>
/// Enumerates the events.
/// </summary>
[System.Serializable]
public enum Event {
    None,
    EndWaveA1Event,
    EndWaveB1Event,
    EndWaveB2Event,
    EndWaveBEvent,
    EndWaveC1Event,
    EndWaveC2Event,
    EndWaveCEvent,
    EndWaveD0Event,
    EndWaveD1Event,
    EndWaveD2Event,
    EndWaveD3Event,
    EndWaveD4Event,
    EndWaveDEvent,
    EndWaveB3Event,
    EndWaveB4Event,
    EndWaveC3Event,
    EndWaveC4Event,
    EndWaveA0Event,
    EndWaveAEvent,
    PlayerIsCowardEvent
}
