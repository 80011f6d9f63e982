// Stand-in for the Unity engine's Instantiate: copies an object and its children, every component a
// new instance with its serialized fields copied, references inside the copy pointed at the copies.
// Written plainly; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags k_Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!(original is GameObject) && !(original is Component))
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject root = CopyTree(source, null, map);
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
            }
            root.name = source.name + "(Clone)";
            if (parent != null) root.transform.SetParent(parent, false);
            if (position.HasValue)
            {
                root.transform.position = position.Value;
                root.transform.rotation = rotation.Value;
            }
            foreach (var go in map.Values.OfType<GameObject>()) go.m_IsAsset = false;
            Engine.UpdateActivation(root);
            return map[original];
        }

        /// <summary>Makes the copies of a hierarchy, held as an asset (no messages) until it is whole.</summary>
        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, true, true);
            go.m_WasActive = false;
            go.m_ActiveSelf = source.m_ActiveSelf;
            go.layer = source.layer;
            go.tag = source.tag;
            map[source] = go;
            if (source.transform.GetType() != typeof(Transform)) go.AddComponent(source.transform.GetType());
            Transform t = go.transform;
            map[source.transform] = t;
            if (parent != null) t.SetParent(parent, false);
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            foreach (var c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = go;
                go.m_Components.Add(copy);
                if (c is Behaviour b) ((Behaviour)copy).m_Enabled = b.m_Enabled;
                map[c] = copy;
            }
            foreach (var child in source.transform.m_Children) CopyTree(child.gameObject, t, map);
            return go;
        }

        #region Fields

        /// <summary>The fields the engine serializes: public or [SerializeField], not static, readonly or
        /// [NonSerialized]. The stand-in's own components keep their state in plain fields: all are copied.</summary>
        static FieldInfo[] SerializedFields(Type type)
        {
            if (s_Fields.TryGetValue(type, out var fields)) return fields;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour)
                && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(k_Fields))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (engineType || f.IsPublic || f.IsDefined(typeof(SerializeField), false)) list.Add(f);
                }
            }
            fields = list.ToArray();
            s_Fields[type] = fields;
            return fields;
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth = 0)
        {
            bool engineType = source.GetType().Assembly == typeof(Object).Assembly;
            foreach (var f in SerializedFields(source.GetType()))
            {
                if (TryCopy(f.GetValue(source), map, depth, engineType || f.DeclaringType.Assembly == typeof(Object).Assembly, out object value))
                {
                    f.SetValue(target, value);
                }
            }
        }

        static bool Serializable(Type type) => type.IsDefined(typeof(SerializableAttribute), false)
            || type.BaseType != null && type.BaseType != typeof(object) && Serializable(type.BaseType);

        static bool TryCopy(object value, Dictionary<Object, Object> map, int depth, bool engineType, out object copy)
        {
            copy = value;
            // A null reference to a [Serializable] class or inside a list stays null in this stub,
            // unlike Unity's serializer, which gives the copy a new default instance for such a
            // field.
            if (value == null || value is string || value.GetType().IsValueType) return true;
            if (value is Object obj)
            {
                copy = map.TryGetValue(obj, out var mapped) ? mapped : obj;
                return true;
            }
            if (depth > 10) return false;
            Type type = value.GetType();
            if (value is Array array)
            {
                var result = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    if (TryCopy(array.GetValue(i), map, depth + 1, engineType, out object item)) result.SetValue(item, i);
                }
                copy = result;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var element in (IList)value)
                {
                    TryCopy(element, map, depth + 1, engineType, out object item);
                    list.Add(item);
                }
                copy = list;
                return true;
            }
            if (value is IDictionary dict)
            {
                if (!engineType) return false;
                var result = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry e in dict) result[e.Key] = e.Value;
                copy = result;
                return true;
            }
            if (!Serializable(type) || value is Delegate) return engineType;
            object instance = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(value, instance, map, depth + 1);
            copy = instance;
            return true;
        }

        #endregion
    }
}
