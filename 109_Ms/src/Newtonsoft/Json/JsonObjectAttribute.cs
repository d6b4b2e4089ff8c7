/*
 * Attribute for classes, interfaces and structs that holds a member serialization mode and a
 * default required level for items. The string constructor forwards id to the base attribute.
 */
using System;

namespace Newtonsoft.Json
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Struct, AllowMultiple = false)]
    internal sealed class JsonObjectAttribute : JsonContainerAttribute
    {
        private MemberSerialization _memberSerialization;

        /// <summary>
        /// The nullable field tells "never set" apart from an explicit Required.Default.
        /// </summary>
        internal Required? _itemRequired;

        public MemberSerialization MemberSerialization
        {
            get { return _memberSerialization; }
            set { _memberSerialization = value; }
        }

        public Required ItemRequired
        {
            // Reports Required.Default when the field was never assigned.
            get { return _itemRequired ?? Required.Default; }
            set { _itemRequired = value; }
        }

        public JsonObjectAttribute()
        {
        }

        public JsonObjectAttribute(MemberSerialization memberSerialization)
        {
            MemberSerialization = memberSerialization;
        }

        public JsonObjectAttribute(string id)
            : base(id)
        {
        }
    }
}
