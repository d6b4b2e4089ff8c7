/*
 * Tests whether an S value and a T value match, as a bool.
 */
namespace JSON.GTA.ComponentModel
{
    public interface IComparer<S, T>
    {
        bool Compare(S s, T t);
    }
}
