/*
 * Pairs an external system code with the name to display for it.
 */
namespace GardaRen.ApiModels
{
    public class ExternalSystem
    {
        public string Code { get; set; }
        public string DisplayName { get; set; }
    }
}
