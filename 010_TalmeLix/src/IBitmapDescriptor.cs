/*
 * Abstracts loading an image, looked up by name, as a stream.
 */
using System.IO;
namespace TalmeLix
{
    public interface IBitmapDescriptor
    {
        Stream GetStream(string imageName);
    }
}
