/*
 * Stand-in for the Easy Editor asset package (EasyEditor), which no registry serves: the inspector
 * attributes the game's scripts carry. They only describe the Unity editor's inspector.
 */
using System;

namespace EasyEditor
{
    public sealed class InspectorAttribute : Attribute
    {
        public string group = string.Empty;
    }

    public sealed class VisibilityAttribute : Attribute
    {
        public readonly string id;
        public readonly object value;
        public VisibilityAttribute(string id, object value) { this.id = id; this.value = value; }
    }
}
