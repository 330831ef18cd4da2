/*
 * Copies property values between objects of different entity types by matching property names.
 */
namespace Garretor.Dispenser.Entities
{
    public static class EntityExtension
    {
        /// <summary>
        /// 把 source 的公共属性按名称复制到 target 中同名、同类型且可写的属性
        /// </summary>
        public static void CopyByName<TSource, TTarget>(this TSource source, TTarget target)
        {
            foreach (var property in typeof(TSource).GetProperties())
            {
                var targetProperty = typeof(TTarget).GetProperty(property.Name);
                // Target properties that are missing, read-only or of an unassignable type are
                // skipped; e.g. an int source never fills a long target, since IsAssignableFrom
                // checks types, not conversions.
                if (property.CanRead && targetProperty != null && targetProperty.CanWrite
                    && targetProperty.PropertyType.IsAssignableFrom(property.PropertyType))
                {
                    targetProperty.SetValue(target, property.GetValue(source));
                }
            }
        }
    }
}
