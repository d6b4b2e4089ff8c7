/*
 * Callback delegates whose third argument is passed by ref, so it can be changed in place.
 */
using JSON.GTA.Shopyy.Entity;

namespace JSON.GTA.Shopyy.BatchEdit.Model
{
    delegate void ValueCallback<T1, T2, T3, T4>(T1 p0, T2 p1, ref T3 p2, T4 p3);

    delegate void ValueCallback<T1, T2, T3, T4, T5>(T1 p0, T2 p1, ref T3 p2, T4 p3, T5 p4);
}
