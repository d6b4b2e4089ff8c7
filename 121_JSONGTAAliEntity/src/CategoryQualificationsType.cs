/*
 * The two ways a qualification is filled in; the image way has two names.
 */
namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// 类目资质的填写方式
    /// </summary>
    public enum CategoryQualificationsType
    {
        Text,
        imageUrls,
        QualificationImg = imageUrls
    }
}
