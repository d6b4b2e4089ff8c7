/*
 * Carries the image upload's single file field as a string.
 */
namespace MS.Shopee.Sdk2.RequestModel.Chat
{
  public  class UploadImageRequestModel
    {
        public string file { get; set; }
    }
}
