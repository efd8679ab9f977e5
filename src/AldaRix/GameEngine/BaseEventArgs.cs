/*
 * Event data and tag types. BaseTag pairs a string tag with an ID and a numeric type.
 * BaseEventArgs carries the shared fields: type, tag object, text, target, position and an inner
 * EventArgs. SpriteEventArgs adds script and sprite type IDs. The static Empty fields have no
 * initializers, so they read as null.
 */
using System;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;

namespace AldaRix.GameEngine
{
    public class BaseTag
    {
        /// <summary>
        /// Only ID is set, so Tag stays null and Type stays 0.
        /// </summary>
        public BaseTag(int id)
        {
            ID = id;
        }

        /// <summary>
        /// id and type default to 0 when only the tag string is given.
        /// </summary>
        public BaseTag(string tag, int id = 0, int type = 0)
        {
            Tag = tag;
            ID = id;
            Type = type;
        }

        public string Tag { get; set; }
        public int Type { get; set; }
        public int ID { get; set; }
    }

    public class BaseSender
    {
        public string Text;
    }

    public class BaseEventArgs : EventArgs
    {
        public static readonly HitGoodEventArgs Empty;
        public BaseEventArgs()
        {
        }
        public int type { get; set; }
        public object Tag { get; set; }
        public string Text { get; set; }
        public object target { get; set; }
        public int IDType { get; set; }
        public int ID { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public EventArgs e { get; set; }
    }

    public class SpriteEventArgs : BaseEventArgs
    {
        public static readonly SpriteEventArgs Empty;
        public SpriteEventArgs()
        {
        }
        public int ScriptID { get; set; }
        public int SpriteType { get; set; }
    }
}
