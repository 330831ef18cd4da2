/*
 * Turns an enum into display pairs for lists and drop-downs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Garretor.Dispenser.Extensions
{
    public static class EnumExtension
    {
        /// <summary>
        /// 枚举的 (Description 文本, 数值) 列表，没有 Description 的成员用其名称
        /// </summary>
        public static IList<KeyValuePair<string, TValue>> ToNumDescList<TEnum, TValue>() where TEnum : Enum
        {
            return Enum.GetValues(typeof(TEnum)).Cast<TEnum>().Select(value =>
            {
                var field = typeof(TEnum).GetField(value.ToString());
                var description = field.GetCustomAttribute<DescriptionAttribute>()?.Description ?? value.ToString();
                // ChangeType converts the member to TValue; e.g. AlmType.Device with TValue byte
                // pairs its description with 1, and a TValue too small to hold a value throws.
                return new KeyValuePair<string, TValue>(description, (TValue)Convert.ChangeType(value, typeof(TValue)));
            }).ToList();
        }
    }
}
