/*
 * Defines grid pathfinding contracts: an agent with an id, type and brushfire value that can wrap
 * coordinates and test sight lines; a cell with coordinates, index, owner ids and per-key
 * reachfire data; a scene that maps coordinates or indices to cells, prices cells for agents and
 * wraps positions; and a searcher returning a Path between two world positions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ME.AI.PF
{
    public interface IAgent
    {
        /// <summary>
        /// The bool reports the outcome, and ox and oy carry the wrapped coordinates.
        /// </summary>
        bool Wrap2d(int x, int y, out int ox, out int oy);
        bool LineOfSight(int x0, int y0, int x1, int y1);
        bool IsUnreachable(ICell cell);
        bool IsUnreachable(int x, int y);

        int localId { get; }
        float brushfire { get; }
        int agentType { get; }
    }

    public interface ICell
    {
        int x { get; }
        int y { get; }
        int index { get; }
        int extra { get; }
        int agentId { get; }
        int layerId { get; }
        float brushfire { get; }
        Dictionary<int, int> reachfire { get; }
        bool unreachable { get; }

        int GetExtraCost(int agentId, float brushfire);
        bool IsUnreachable(IAgent agent);
        bool IsUnreachable(float brushfire);
    }

    public interface IScene
    {
        int halfWidth { get; }
        int halfHeight { get; }
        int width { get; }
        int height { get; }

        int GetCost(ICell cell, IAgent agent);
        /// <summary>
        /// Takes the agent's id, type and brushfire as separate values instead of an IAgent, unlike
        /// GetCost.
        /// </summary>
        int _GetCostEx(ICell cell, int agentId, int agentType, float brushfire);
        ICell GetCell(int index);
        ICell GetCell(int x, int y);
        ICell GetCellWrapped(int x, int y);
        bool IsUnreachable(IAgent agent, int x, int y);
        bool Wrap2d(int x, int y, out int ox, out int oy);
        Vector3 Wrap2d(Vector3 position2d);
        bool LineOfSight(IAgent agent, int x0, int y0, int x1, int y1);
    }

    public interface ISearcher
    {
        /// <summary>
        /// Parameter order is end then start; both are Vector3, so passing them the other way round
        /// still compiles.
        /// </summary>
        Path FindPath(IAgent agent, Vector3 end, Vector3 start, int maxExpand);
        Path FindPath(IAgent agent, Vector3 end, Vector3 start, int maxExpand, Func<SearchNode, SearchNode, bool> endCheckFunc);
        void Clear();
    }
}
