/*
 * Holds a suit character and two flags for double and redouble, with no logic.
 */
namespace Assets
{
    public class CPUMemory
    {
        public char Sign;
        public bool IsSayDouble;
        public bool IsSayRedouble;
    }
}
