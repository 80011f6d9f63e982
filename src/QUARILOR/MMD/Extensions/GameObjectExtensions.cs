using System;
using System.Reflection;
using UnityEngine;

namespace QUARILOR.MMD.Extensions
{
    public static class GameObjectExtensions
    {
        /// <summary>
        /// Members that name or flag the object itself rather than set up the component.
        /// </summary>
        private static readonly string[] m_SkippedMemberNames = { "name", "tag", "hideFlags", "runInEditMode", "useGUILayout" };

        /// <summary>
        /// Adds a component of the original's type and copies its settings: public instance fields
        /// and writable public properties. Obsolete members and any that throw are left out.
        /// </summary>
        public static T CopyComponent<T>(this GameObject gameObject, T original) where T : Component
        {
            Type type = original.GetType();
            Component copy = gameObject.AddComponent(type);

            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (IsSkipped(field))
                {
                    continue;
                }
                try
                {
                    field.SetValue(copy, field.GetValue(original));
                }
                catch (Exception)
                {
                    // Left at the new component's value.
                }
            }

            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.GetGetMethod() == null || property.GetSetMethod() == null || property.GetIndexParameters().Length > 0 || IsSkipped(property))
                {
                    continue;
                }
                try
                {
                    property.SetValue(copy, property.GetValue(original));
                }
                catch (Exception)
                {
                    // Left at the new component's value.
                }
            }

            return copy as T;
        }

        private static bool IsSkipped(MemberInfo member)
        {
            return Array.IndexOf(m_SkippedMemberNames, member.Name) >= 0 || member.IsDefined(typeof(ObsoleteAttribute), true);
        }
    }
}
