/*
 * One error report, serialized to JSON with its Functionality and ErrorMessage properties.
 */
namespace Telbeno.Zalsatia.Diagnostics
{
    public class FunctionalityErrorData
    {
        public string Functionality { get; set; }
        public string ErrorMessage { get; set; }
    }
}
