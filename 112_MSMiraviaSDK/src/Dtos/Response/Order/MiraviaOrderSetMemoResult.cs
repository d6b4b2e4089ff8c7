/*
 * Set memo response whose data payload is a plain string.
 */
using System;

namespace MS.Miravia.SDK.Dtos.Response.Order
{
    public class MiraviaOrderSetMemoResult: MiraviaOrderResultBase<String>
    {
    }
}
