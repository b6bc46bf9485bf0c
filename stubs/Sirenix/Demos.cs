// Stand-in for the Odin Inspector demo types (Sirenix.OdinInspector.Demos) that the game's AOT
// reference list names as type arguments. Empty: nothing of them is used.
namespace Sirenix.OdinInspector.Demos
{
    public class A { }

    public interface ISomeInterface { }

    public enum MyEnum { }

    public class DictionaryExamples
    {
        public class MyCustomType { }
    }
}
