using System;

namespace GTA.AliTranslate.Models
{
    /// <summary>
    /// 用户余额
    /// </summary>
    public class UserDepositModel
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public UserDepositModel(int id, int userId, string userName, int? charactersUsed, int deposit, DateTime updateTime)
        {
            // CharactersUsed is nullable; null means no usage count was supplied, which is
            // distinct from zero.
            Id = id;
            UserId = userId;
            CharactersUsed = charactersUsed;
            UserName = userName;
            Deposit = deposit;
            // UpdateTime is taken from the caller rather than read from the clock, so loaded
            // records keep their stored time.
            UpdateTime = updateTime;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public UserDepositModel()
        {
            
        }

        /// <summary>
        /// ID
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 用户ID
        /// </summary>
        public int UserId { get; set; }

        /// <summary>
        /// 用户名称
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 使用次数
        /// </summary>
        public int? CharactersUsed { get; set; }

        /// <summary>
        /// 余额
        /// </summary>
        public int Deposit { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime UpdateTime { get; set; }
    }
}
