// Stand-in for the fastJSON library: the accessor delegates that its cached member data holds.
namespace FastJSON
{
    internal sealed class Reflection
    {
        public delegate object GenericSetter(object target, object value);
        public delegate object GenericGetter(object obj);
    }
}
