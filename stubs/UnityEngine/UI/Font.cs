// Stand-in for UnityEngine.Font: placeholder art (no glyphs).
namespace UnityEngine
{
    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
    }
}
