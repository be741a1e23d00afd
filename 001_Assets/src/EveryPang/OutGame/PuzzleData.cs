/*
 * Serializable puzzle layout: a table id plus a list of 2D positions. PuzzlePosition stores
 * coordinates as doubles. The Vector3 constructor drops z, and the conversions back cast to float,
 * with ToVector3 setting z to 0.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EveryPang.OutGame
{
    [System.Serializable]
    public class PuzzleData
    {
        public string PuzzleTableID;

        public List<PuzzlePosition> PuzzlePositionList = new List<PuzzlePosition>();
    }

    [System.Serializable]
    public class PuzzlePosition
    {
        public double x { get; private set; }
        public double y { get; private set; }

        public PuzzlePosition()
        { }

        public PuzzlePosition(double posx, double posy)
        {
            x = posx;
            y = posy;
        }

        public PuzzlePosition(Vector3 pos)
        {
            x = pos.x;
            y = pos.y;
        }

        public PuzzlePosition(Vector2 pos)
        {
            x = pos.x;
            y = pos.y;
        }

        public Vector3 ToVector3()
        {
            return new Vector3((float)x, (float)y, 0);
        }
        public Vector2 ToVector2()
        {
            return new Vector2((float)x, (float)y);
        }
    }
}
