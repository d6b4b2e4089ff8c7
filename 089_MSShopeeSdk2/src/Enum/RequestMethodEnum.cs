/*
 * HTTP method choice; unlike the other enums here, it has no JSON converter.
 */
using System;

namespace MS.Shopee.Sdk2.Enum
{
    public enum RequestMethodEnum
    {
        POST, GET
    }
}
