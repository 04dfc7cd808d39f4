/*
 * Names one shipping service by its code and a readable description.
 */
namespace GardaRen.ApiModels
{
    public class ShippingService
    {
        public string Code { get; set; }

        public string Description { get; set; }
    }
}
