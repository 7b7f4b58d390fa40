using System;
using System.Runtime.Serialization;

namespace Clients.SailPlay.Extensions
{
    /// <summary>
    /// Reads the name given to an enum member by its EnumMemberAttribute, which is used as the
    /// request parameter name.
    /// </summary>
    public static class ParamEnumExtensions
    {
        /// <summary>
        /// Взять имя параметра
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetParamName(this Enum value)
        {
            Type type = value.GetType();
            string name = Enum.GetName(type, value);
            if (name != null)
            {
                // Enum.GetName returns null for a value that matches no declared member, such as
                // an undefined number cast to the enum, so the lookup stops before this line.
                System.Reflection.FieldInfo field = type.GetField(name);
                if (field != null)
                {
                    if (Attribute.GetCustomAttribute(field, typeof(EnumMemberAttribute)) is EnumMemberAttribute attr)
                    {
                        return attr.Value;
                    }
                }
            }
            // Null is returned for an undefined value, and also for a member without
            // EnumMemberAttribute.
            return null;
        }
    }
}
