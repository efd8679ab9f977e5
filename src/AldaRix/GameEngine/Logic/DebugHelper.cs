using System;
using System.Collections.Generic;
using System.Text;
using AldaRix.GameEngine.Interface;

namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// Texts for the debug log and the chat debug commands.
    /// </summary>
    public static class DebugHelper
    {
        /// <summary>
        /// The call stack of the caller.
        /// </summary>
        public static string GetExceptionStack()
        {
            return Environment.StackTrace;
        }

        /// <summary>
        /// The scene's objects, one line each: name and grid position.
        /// </summary>
        public static string ShowAllObjects()
        {
            StringBuilder sb = new StringBuilder();
            Dictionary<string, IObject>.Enumerator e = ObjectsManager.GetEnumerator();
            while (e.MoveNext())
            {
                IObject sceneObject = e.Current.Value;
                sb.AppendLine(string.Format("{0} ({1},{2})", e.Current.Key, sceneObject.Coordinate.X, sceneObject.Coordinate.Y));
            }
            return sb.ToString();
        }
    }
}
