// Stand-in for Imazen.WebP (a wrapper of the native libwebp), which no package serves here:
// WebP decoding is not available, so every decode throws NotSupportedException and callers see
// the image as unreadable.
using System;
using System.Drawing;

namespace Imazen.WebP
{
    public class SimpleDecoder
    {
        public Bitmap DecodeFromBytes(byte[] data, long length)
        {
            throw new NotSupportedException("WebP 图片解码不可用");
        }
    }
}
