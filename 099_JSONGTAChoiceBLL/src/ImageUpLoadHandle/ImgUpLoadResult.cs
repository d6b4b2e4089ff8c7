/*
 * Outcome of one upload: success flag, resulting URL, or error text.
 */
namespace JSON.GTA.Choice.BLL.ImageUpLoadHandle
{
    public class ImgUpLoadResult
    {
        public bool IsSucccess { get; set; }

        public string OnlineUrl { get; set; }

        public string ErrorMessage { get; set; }
    }
}
