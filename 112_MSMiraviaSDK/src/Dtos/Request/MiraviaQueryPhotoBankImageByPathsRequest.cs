/*
 * Looks up photo bank images by a list of path strings.
 */
namespace MS.Miravia.SDK.Dtos.Request
{
    public class MiraviaQueryPhotoBankImageByPathsRequest
    {
        public string[] paths { get; set; }
    }
}
