/*
 * Plain data holder pairing a capability name with Disabled and AdminOnly flags.
 */
namespace GardaRen.ApiModels.System
{
    public class Capability
    {
        public string Name { get; set; }
        public bool Disabled { get; set; }
        public bool AdminOnly { get; set; }
    }
}
