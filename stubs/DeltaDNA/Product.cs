// Stand-in for the DeltaDNA SDK's Product (the products of a transaction event) and Logger (its
// logging level): the game only passes them along, so they hold nothing.
namespace DeltaDNA
{
    public class Product
    {
    }

    public static class Logger
    {
        public enum Level
        {
            DEBUG
        }
    }
}
