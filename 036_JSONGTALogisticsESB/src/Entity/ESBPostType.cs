/*
 * Pairs a type name with an operation value and an optional identifier, immutable after
 * construction and ordered by Value.
 */
namespace JSON.GTA.Logistics.ESB.Entity {
    using System;

    public class ESBPostType:IComparable,IComparable<ESBPostType> {
        /// <summary>
        /// Id stays null with this overload.
        /// </summary>
        public ESBPostType(string name,string value) {
            Name = name;
            Value = value;
        }
        public ESBPostType(string name, string value,string id) {
            Name = name;
            Value = value;
            Id= id;
        }
        /// <summary>
        /// 类型标识符
        /// </summary>
        public string Id { get; private set; }
        /// <summary>
        /// 类型名
        /// </summary>
        public string Name { get;private set; }
        /// <summary>
        /// 操作值
        /// </summary>
        public string Value { get; private set; }

        public int CompareTo(object obj) {
            return CompareTo(obj as ESBPostType);
        }

        /// <summary>
        /// Compares Value strings with culture-sensitive ordering. A null other, including a
        /// non-ESBPostType passed to the object overload, yields -1, placing this instance first.
        /// </summary>
        public int CompareTo(ESBPostType other) {
            return other == null ? -1 : Value.CompareTo(other.Value);
        }
    }
}
