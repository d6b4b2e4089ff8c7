/*
 * Holds who a client is: machine identity, version, user id and user name. Setters are private, so
 * values are fixed at construction. User name, id and machine identity feed message signing, and
 * the server keys its online list on user id plus machine identity.
 */
using System;

namespace JSON.Libraries.Socket.Core
{
    /// <summary>
    /// 客户端标识
    /// </summary>
    public class ClientIndentity
    {
        public ClientIndentity(string computerIdentity, int version, int userId, string userName)
        {
            ComputerIdentity = computerIdentity;
            Version = version;
            UserId = userId;
            UserName = userName;
        }

        /// <summary>
        /// 计算机标识
        /// </summary>
        public string ComputerIdentity { get; private set; }
        /// <summary>
        /// 版本号
        /// </summary>
        public int Version { get; private set; }
        /// <summary>
        /// 用户ID
        /// </summary>
        public int UserId { get; private set; }

        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName { get; private set; }
    }
}
