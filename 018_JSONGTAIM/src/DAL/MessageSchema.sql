CREATE TABLE IF NOT EXISTS LazadaSession(sessionId TEXT PRIMARY KEY, shopId INTEGER, unreadCount INTEGER, toPosition DATETIME, selfPosition DATETIME, siteId TEXT, content TEXT, title TEXT, headUrl TEXT, lastMessageId TEXT, lastMessageTime DATETIME, buyerId TEXT, tags TEXT, SessionRank TEXT);
CREATE TABLE IF NOT EXISTS LazadaMessage(messageId TEXT PRIMARY KEY, sessionId TEXT, shopId INTEGER, content TEXT, fromAccountId TEXT, fromAccountType INTEGER, sendTime DATETIME, templateId INTEGER, toAccountId TEXT, toAccountType INTEGER, msgType INTEGER, siteId TEXT, processMsg TEXT, autoReply BOOLEAN, msgStatus INTEGER);
CREATE TABLE IF NOT EXISTS LazadaOrder(shopId INTEGER, orderId TEXT, buyerId TEXT, orderInfo TEXT, PRIMARY KEY(shopId, orderId));
CREATE TABLE IF NOT EXISTS MaxRecodeId(MemberId INTEGER, PlatformType INTEGER, MaxId INTEGER, PRIMARY KEY(MemberId, PlatformType));
CREATE TABLE IF NOT EXISTS OrderUpdateTimeRecode(shopId INTEGER PRIMARY KEY, updateTime DATETIME);
