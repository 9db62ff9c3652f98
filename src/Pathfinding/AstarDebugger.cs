/*
 * Declares Pathfinding enums for stop behaviour, collider shape, graph debug display, graph-update
 * threading, heuristic choice and heuristic optimization mode. They hold values only, no logic.
 */
using System;
using UnityEngine;

namespace Pathfinding
{
    public enum CloseToDestinationMode
    {
        Stop = 0,
        ContinueToExactDestination = 1,
    }

    public enum ColliderType
    {
        Sphere = 0,
        Capsule = 1,
        Ray = 2,
    }

    public enum GraphDebugMode
    {
        Areas = 0,
        G = 1,
        H = 2,
        F = 3,
        Penalty = 4,
        Connections = 5,
        Tags = 6
    }

    /// <summary>
    /// SeparateAndUnityInit is 3, which equals SeparateThread (1) combined with UnityInit (2).
    /// </summary>
    public enum GraphUpdateThreading
    {
        UnityThread = 0,
        SeparateThread = 1,
        UnityInit = 2,
        UnityPost = 4,
        SeparateAndUnityInit = 3,
    }

    public enum Heuristic
    {
        Manhattan = 0,
        DiagonalManhattan = 1,
        Euclidean = 2,
        None = 3
    }

    public enum HeuristicOptimizationMode
    {
        None = 0,
        Random = 1,
        RandomSpreadOut = 2,
        Custom = 3,
    }
}
