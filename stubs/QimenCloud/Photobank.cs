// Stand-in for the Qimen cloud gateway SDK's photo-bank and temporary-image calls: only the fields
// their callers use.
using System.Collections.Generic;
using QimenCloud.Api.scene6h9hgk3463.Response;

namespace QimenCloud.Api.scene6h9hgk3463.Request
{
    public class AliexpressPhotobankDelunusephotoRequest : QimenCloudRequest<AliexpressPhotobankDelunusephotoResponse>
    {
        public AeopDeleteImageRequestDomain AeopDeleteImageRequest_ { get; set; }

        public class AeopDeleteImageRequestDomain
        {
            public long? ImageRepositoryId { get; set; }
        }
    }

    public class AliexpressPhotobankGetphotobankinfoRequest : QimenCloudRequest<AliexpressPhotobankGetphotobankinfoResponse>
    {
    }

    public class AliexpressPhotobankListgroupRequest : QimenCloudRequest<AliexpressPhotobankListgroupResponse>
    {
        public string GroupId { get; set; }
    }

    public class AliexpressPhotobankListimagepaginatioRequest : QimenCloudRequest<AliexpressPhotobankListimagepaginatioResponse>
    {
        public AeopImagePaginationRequestDomain AeopImagePaginationRequest_ { get; set; }

        public class AeopImagePaginationRequestDomain
        {
            public string GroupId { get; set; }
            public long? CurrentPage { get; set; }
            public string LocationType { get; set; }
            public long? PageSize { get; set; }
        }
    }

    public class AliexpressPhotobankQueryphotobankimagRequest : QimenCloudRequest<AliexpressPhotobankQueryphotobankimagResponse>
    {
        public string Paths { get; set; }
    }

    public class AliexpressPhotobankUploadimageforsdkRequest : QimenCloudRequest<AliexpressPhotobankUploadimageforsdkResponse>
    {
        public string FileName { get; set; }
        public string GroupId { get; set; }
        /// <summary>The object-storage key of the picture to take in.</summary>
        public string ImageFile { get; set; }
    }

    public class AliexpressImageUploadtempimageforsdkRequest : QimenCloudRequest<AliexpressImageUploadtempimageforsdkResponse>
    {
        public string ImageFile { get; set; }
        public string SrcFileName { get; set; }
    }

    /// <summary>
    /// The vendor's upload of a picture's bytes to the photo bank (or, as a temporary image, to the
    /// image service), for the route without object storage.
    /// </summary>
    public class PhotobankUploadimageByteforsdkRequest
    {
        public string ShopIdentity { get; set; }
        public string GroupId { get; set; }
        public byte[] ImageBy { get; set; }
        public string ImgName { get; set; }
    }
}

namespace QimenCloud.Api.scene6h9hgk3463.Response
{
    public class AliexpressPhotobankDelunusephotoResponse : QimenCloudResponse
    {
        public ResultDomain Result { get; set; }

        public class ResultDomain
        {
            public bool IsSuccess { get; set; }
        }
    }

    public class AliexpressPhotobankGetphotobankinfoResponse : QimenCloudResponse
    {
        public ResultDomain Result { get; set; }

        public class ResultDomain
        {
            public long Capicity { get; set; }
            public long Useage { get; set; }
        }
    }

    public class AliexpressPhotobankListgroupResponse : QimenCloudResponse
    {
        public ResultDomain Result { get; set; }

        public class ResultDomain
        {
            public List<PhotoBankImageGroupDomain> PhotoBankImageGroupList { get; set; }
        }

        public class PhotoBankImageGroupDomain
        {
            public string GroupId { get; set; }
            public string GroupName { get; set; }
        }
    }

    public class AliexpressPhotobankListimagepaginatioResponse : QimenCloudResponse
    {
        public ResultDomain Result { get; set; }

        public class ResultDomain
        {
            public List<ImageDomain> Images { get; set; }
            public long? ErrorCode { get; set; }
            public long? Total { get; set; }
        }

        public class ImageDomain
        {
            public string Iid { get; set; }
            public string DisplayName { get; set; }
            public string Url { get; set; }
            public string GroupId { get; set; }
            public string Width { get; set; }
            public string Height { get; set; }
            public string ReferenceCount { get; set; }
            public string FileSize { get; set; }
        }
    }

    public class AliexpressPhotobankQueryphotobankimagResponse : QimenCloudResponse
    {
        public ResultDomain Result { get; set; }

        public class ResultDomain
        {
            /// <summary>The pictures found, as the gateway's JSON text.</summary>
            public string Images { get; set; }
        }
    }

    public class AliexpressPhotobankUploadimageforsdkResponse : QimenCloudResponse
    {
        public ResultDomain Result { get; set; }

        public class ResultDomain
        {
            public string FileName { get; set; }
            public string PhotobankUrl { get; set; }
            public string Status { get; set; }
            public string Width { get; set; }
            public string Height { get; set; }
            public string PhotobankTotalSize { get; set; }
            public string PhotobankUsedSize { get; set; }
            public string ErrorCode { get; set; }
            public string ErrorMessage { get; set; }
        }
    }

    public class AliexpressImageUploadtempimageforsdkResponse : QimenCloudResponse
    {
        public ResultDomain Result { get; set; }

        public class ResultDomain
        {
            public string Url { get; set; }
            public string ErrorCode { get; set; }
            public string ErrorMessage { get; set; }
        }
    }
}
