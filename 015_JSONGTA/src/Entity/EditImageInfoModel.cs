/*
 * Pairs an image URL with a poor-quality flag; both are set once at construction, and the flag
 * defaults to false.
 */
namespace JSON.GTA.Entity
{
    public class EditImageInfoModel
    {
        public EditImageInfoModel(string imgUrl, bool isPoor = false)
        {
            ImageUrl = imgUrl;
            IsPoor = isPoor;
        }
        public string ImageUrl { get;private set; }

        public bool IsPoor { get;private set; }
    }
}
