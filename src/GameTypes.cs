/*
 * Declares game-wide enumerations for publisher, build type and view state, and the parameterless
 * VideoCallback delegate.
 */
using UnityEngine;

public enum PublisherType
{
    Norvevan = 0,
    Garrono = 1,
    Pelnono = 2,
    Lanlarel = 3,
    Selvavo = 4,
    Linevungle = 5,
}

public enum BuildType
{
    Test,
    Live,
}

public enum VIEW_STATE
{
    NONE = 0,
    SHOWING = 1,
    OPENED = 2,
}

public delegate void VideoCallback();
