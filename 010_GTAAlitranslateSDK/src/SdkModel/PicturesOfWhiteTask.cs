namespace GTA.AliTranslate.SdkModel
{
    /// <summary>
    /// One image of a white-background batch (PicturesOfWhite), as SelectPicturesOfWhites lists it;
    /// no caller reads its fields yet.
    /// </summary>
    public class PicturesOfWhiteTask
    {
    }
}
