/*
 * Extension that gives an enum value's display text: the Description attribute on its field, or
 * else the value's name.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace DrawingManagementCommon.FormControl
{
    /// <summary>
    /// 列挙値の表示名
    /// </summary>
    public static class EnumUtility
    {
        /// <summary>
        /// 列挙値の Description 属性の文字列（属性が無ければ値の名前）
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            string name = value.ToString();
            // GetField returns null when the value has no single named member, such as a combined
            // flags value like "A, B" or an undefined number like "5". In that case the name
            // string is returned.
            FieldInfo field = value.GetType().GetField(name);
            if (field != null)
            {
                var attribute = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
                if (attribute != null)
                {
                    return attribute.Description;
                }
            }
            return name;
        }
    }
}
