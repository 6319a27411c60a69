// Stand-in for DesperateDevs.Utils (PublicMemberClone): a new instance of the same type with the public fields
// and the public read/write properties copied over (a shallow copy).
using System;
using System.Reflection;

namespace DesperateDevs.Utils
{
    public static class PublicMemberInfoExtension
    {
        public static object PublicMemberClone(this object obj)
        {
            var clone = Activator.CreateInstance(obj.GetType());
            CopyPublicMemberValues(obj, clone);
            return clone;
        }

        public static T PublicMemberClone<T>(this object obj) where T : new()
        {
            var clone = new T();
            CopyPublicMemberValues(obj, clone);
            return clone;
        }

        static void CopyPublicMemberValues(object source, object target)
        {
            foreach (var field in source.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                field.SetValue(target, field.GetValue(source));
            }
            foreach (var property in source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0)
                {
                    property.SetValue(target, property.GetValue(source));
                }
            }
        }
    }
}
