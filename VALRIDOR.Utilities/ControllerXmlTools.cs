/*
 * Declares an empty class that has only a public parameterless constructor.
 */
namespace VALRIDOR.Utilities
{
    public class ControllerXmlTools
    {
        public ControllerXmlTools() { }
    }
}
