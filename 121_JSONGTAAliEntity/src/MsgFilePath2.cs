namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// The picture of a message in three sizes.
    /// </summary>
    public class MsgFilePath2
    {
        public MsgFilePath2()
        {
        }

        public MsgFilePath2(string sPath, string mPath, string lPath)
        {
            SPath = sPath;
            MPath = mPath;
            LPath = lPath;
        }

        public string SPath { get; set; }

        public string MPath { get; set; }

        public string LPath { get; set; }
    }
}
