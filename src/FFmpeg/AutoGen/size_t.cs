/*
 * Wraps a size value as a single unsigned 32-bit integer field.
 */
namespace FFmpeg.AutoGen
{
    public unsafe struct size_t
    {
        public uint value;
    }
}
