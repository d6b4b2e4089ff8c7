/*
 * Names a shipping method by display name and code, with value equality over both fields.
 */
using System;

namespace JSON.GTA.Entity.FourPXBig
{
    /// <summary>
    /// 物流方式
    /// </summary>
    public class LogisticsMode
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 代码
        /// </summary>
        public string Code { get; set; }

        public LogisticsMode(string name, string code)
        {
            this.Name = name;
            this.Code = code;
        }

        /// <summary>
        /// Uses an ordinal, case-sensitive match on both Name and Code; anything that is not a
        /// LogisticsMode, including null, is unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            LogisticsMode val = obj as LogisticsMode;
            if (val != null)
            {
                return Name == val.Name && Code == val.Code;
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Built from the same two fields as Equals, so equal modes get equal hash codes.
            return string.Join(Environment.NewLine, this.Name, this.Code).GetHashCode();
        }
    }
}
