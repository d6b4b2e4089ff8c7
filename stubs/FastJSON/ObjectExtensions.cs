// Stand-in for the fastJSON library: this piece came with the Lazada part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;

namespace FastJSON
{
    /// <summary>
    /// Turns an object into its JSON text.
    /// </summary>
    public delegate string Serialize(object data);
    /// <summary>
    /// Rebuilds an object from JSON text.
    /// </summary>
    public delegate object Deserialize(string data);
    /// <summary>
    /// Category chosen per member type so conversion can switch on it instead of inspecting the
    /// type each time.
    /// </summary>
    internal enum myPropInfoType
    {
        Int,
        Long,
        String,
        Bool,
        DateTime,
        Enum,
        Guid,
        Array,
        ByteArray,
        Dictionary,
        StringKeyDictionary,
        NameValue,
        StringDictionary,
        Hashtable,
        DataSet,
        DataTable,
        Custom,
        Unknown
    }

    /// <summary>
    /// Cached reflection data for one member, built once per type.
    /// </summary>
    internal struct myPropInfo
    {
        public Type pt;
        public Type bt;
        public Type changeType;
        /// <summary>
        /// Setter delegate used instead of reflection on each write.
        /// </summary>
        public Reflection.GenericSetter setter;
        public Reflection.GenericGetter getter;
        public Type[] GenericTypes;
        public string Name;
        public myPropInfoType Type;

        public bool CanWrite;
        public bool IsClass;
        public bool IsValueType;
        public bool IsGenericType;
        public bool IsStruct;
        public bool IsInterface;
    }

    /// <summary>
    /// One readable member with its name in lower case as well, for case-insensitive matching.
    /// </summary>
    internal struct Getters
    {
        public string Name;
        public string lcName;
        public string memberName;
        public Reflection.GenericGetter Getter;
    }
}
