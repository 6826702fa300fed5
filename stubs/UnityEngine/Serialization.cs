// Stand-in for Unity's serializer and Inspector: empty lists and [Serializable] classes on new objects,
// field copies for Instantiate, and setting a serialized field by a dotted path as the Inspector does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serialization
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>The fields a script declares, below the engine's own base classes.</summary>
        internal static IEnumerable<FieldInfo> ScriptFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
                 && t != typeof(ScriptableObject) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (!f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute))) yield return f;
            }
        }

        internal static bool IsSerialized(FieldInfo f) => f.IsPublic || f.IsDefined(typeof(SerializeField));

        static bool IsSerializableClass(Type t) =>
            t.IsClass && !t.IsAbstract && t != typeof(string) && !typeof(Object).IsAssignableFrom(t)
            && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        internal static object NewValue(Type t, int depth)
        {
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            object made = Activator.CreateInstance(t, true);
            if (IsSerializableClass(t)) FillEmpty(made, depth + 1);
            return made;
        }

        /// <summary>Every null serialized List or [Serializable] class field gets a new empty one.</summary>
        internal static void FillEmpty(object target, int depth = 0)
        {
            // Nested [Serializable] classes are filled to fewer levels here than Unity's
            // serializer, whose limit is ten levels.
            if (depth > 7) return;
            foreach (FieldInfo f in ScriptFields(target.GetType()))
            {
                if (!IsSerialized(f) || f.GetValue(target) != null) continue;
                if (IsList(f.FieldType) || f.FieldType.IsArray || IsSerializableClass(f.FieldType))
                    f.SetValue(target, NewValue(f.FieldType, depth));
            }
        }

        internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in ScriptFields(from.GetType()))
            {
                // Every script field of a copyable type is copied, including private fields
                // without SerializeField, while Unity's Instantiate copies only serialized fields
                // and leaves the rest at their initial values.
                if (Copyable(f.FieldType)) f.SetValue(to, Copy(f.GetValue(from), map));
            }
        }

        static bool Copyable(Type t) =>
            t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsList(t) || t.IsArray || IsSerializableClass(t);

        static object Copy(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type t = value.GetType();
            if (t.IsValueType || t == typeof(string)) return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Copy(array.GetValue(i), map), i);
                return copy;
            }
            if (IsList(t))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) copy.Add(Copy(item, map));
                return copy;
            }
            object made = Activator.CreateInstance(t, true);
            foreach (FieldInfo f in ScriptFields(t))
                if (Copyable(f.FieldType)) f.SetValue(made, Copy(f.GetValue(value), map));
            return made;
        }
    }

    /// <summary>
    /// What the Inspector does in play mode: sets a field by name or dotted path ("a.b[2].c"),
    /// private ones and fields of referenced assets included; a list grows to the index it is given.
    /// </summary>
    public static class Inspector
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static void Set(object target, string path, object value)
        {
            SetPath(target, path.Split('.'), 0, value);
        }

        public static object Get(object target, string path)
        {
            object current = target;
            foreach (string part in path.Split('.'))
            {
                (string name, int index) = Parse(part);
                current = Field(current.GetType(), name).GetValue(current);
                if (index >= 0) current = ((IList)current)[index];
            }
            return current;
        }

        static (string, int) Parse(string part)
        {
            int open = part.IndexOf('[');
            if (open < 0) return (part, -1);
            return (part.Substring(0, open), int.Parse(part.Substring(open + 1, part.Length - open - 2)));
        }

        static FieldInfo Field(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                // Any field is found, including private and [NonSerialized] ones, which the
                // Inspector does not show in its normal view.
                FieldInfo f = t.GetField(name, Any | BindingFlags.DeclaredOnly);
                if (f != null) return f;
            }
            throw new ArgumentException("No field '" + name + "' on " + type.Name);
        }

        static void SetPath(object container, string[] parts, int at, object value)
        {
            (string name, int index) = Parse(parts[at]);
            FieldInfo f = Field(container.GetType(), name);
            bool last = at == parts.Length - 1;
            if (index < 0)
            {
                if (last) { f.SetValue(container, Convert(value, f.FieldType)); return; }
                object child = f.GetValue(container) ?? Serialization.NewValue(f.FieldType, 0);
                SetPath(child, parts, at + 1, value);
                f.SetValue(container, child);
                return;
            }
            IList list = (IList)f.GetValue(container);
            if (list == null) f.SetValue(container, list = (IList)Serialization.NewValue(f.FieldType, 0));
            Type item = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.GetGenericArguments()[0];
            // New list slots get default or new empty values, while the Inspector fills added
            // elements with copies of the last one.
            while (list.Count <= index)
                list.Add(item.IsValueType ? Activator.CreateInstance(item) : item == typeof(string) || typeof(Object).IsAssignableFrom(item) ? null : Serialization.NewValue(item, 0));
            if (last) { list[index] = Convert(value, item); return; }
            object element = list[index] ?? Serialization.NewValue(item, 0);
            SetPath(element, parts, at + 1, value);
            list[index] = element;
        }

        /// <summary>
        /// Turns a typed word into a value: numbers, true/false, enum names, "x,y,z" for a Vector3,
        /// "r,g,b,a" for a Color, a scene object's name for a GameObject, Transform or component.
        /// </summary>
        public static object Convert(object value, Type type)
        {
            if (!(value is string text) || type == typeof(string) || type == typeof(object)) return value;
            CultureInfo inv = CultureInfo.InvariantCulture;
            if (type == typeof(float)) return float.Parse(text, inv);
            if (type == typeof(int)) return int.Parse(text, inv);
            if (type == typeof(bool)) return bool.Parse(text);
            if (type.IsEnum) return Enum.Parse(type, text, true);
            if (typeof(Object).IsAssignableFrom(type))
            {
                GameObject go = Engine.Find(text);
                if (go == null || type == typeof(GameObject)) return go;
                return go.GetComponent(type);
            }
            float[] n = text.Split(',').Select(s => float.Parse(s, inv)).ToArray();
            if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n[2]);
            if (type == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1f);
            throw new ArgumentException("Can't read '" + text + "' as " + type.Name);
        }
    }
}
