/*
 * Delegate shapes for a parameterless typed getter and a single-argument setter.
 */
namespace torneTec.Common.PropertyConfiguration
{
    internal delegate T PropertyGetter<T>();
    internal delegate void PropertySetter<T>(T tVal);
}
